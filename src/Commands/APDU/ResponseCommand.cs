namespace ZVT.Commands.APDU
{
    /// <summary>
    /// No members beyond the base command.
    /// </summary>
    public abstract class ResponseCommand : BaseCommand<ResponseCommand>
    {
    }
}
