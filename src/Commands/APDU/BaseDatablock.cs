/*
 * Base for command payloads: a password plus builders for the data block and TLV container.
 */
using System.Collections.Generic;
using System.Web;

namespace ZVT.Commands.APDU
{
    public abstract class BaseDatablock
    {
        public string Password {get;set;}

        public abstract List<byte> GetDataBlock();

        public abstract List<byte> GetTLVContainer();


    }
}
