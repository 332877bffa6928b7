using ZVT.Commands.APDU.ControlField;

namespace ZVT.Commands.APDU
{
    /// <summary>
    /// No members beyond the base command; its control field holds CCRC and APCR.
    /// </summary>
    public abstract class ResponseCommand : BaseCommand<ResponseControlField>
    {
    }
}
