/*
 * Shared state for terminal commands: a control field of type T, a length byte, data, a socket and
 * the parsed response.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using ZVT.Models;

namespace ZVT.Commands.APDU
{
    public abstract class BaseCommand<T>
    {

        public T ControlField { get; set; }


        public byte Length { get; set; }
        public List<byte> DataBlock { get; set; }

        public Socket CommandSocket { get; set; }

        public abstract List<byte> GetAPDUBlock();

        public void EditLength(ref List<byte> pCommand )
        {
            // Byte 2 becomes the count after the three header bytes; with 6 entries it is 3.
            pCommand[2] = (byte) (pCommand.Count - 3);
        }

        public ZVTObject ResponseObject { get; set; } = new ZVTObject();
    }
}
