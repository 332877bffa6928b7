/*
 * Request control field holding the class and instruction bytes of a command.
 */
using ZVT.Commands.APDU.Enums;

namespace ZVT.Commands.APDU.ControlField
{
    public class RequestControlField : BaseControlField
    {

        public ZVTClasses CLASS { get; set; }
        public ZVTInstr INSTR { get; set; }

    }
}
