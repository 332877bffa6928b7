/*
 * Empty common base type for request and response control fields.
 */
namespace ZVT.Commands.APDU.ControlField
{
    public abstract class BaseControlField
    {
    }
}
