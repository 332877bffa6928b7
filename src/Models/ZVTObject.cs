using log4net;
using System;
using ZVT.Utility;
using ZVT.ZVTEnums;

namespace ZVT.Models
{
    public class ZVTObject
    {
        public ZVTObject()
        {

        }

        /// <summary>
        /// ReturnCode <para>
        /// https://stackoverflow.com/questions/22977731/when-reading-a-transaction-status-to-hex-the-leading-zero-disappears </para>
        /// </summary>
        public string ReturnCode { get; set; }

        /// <summary>
        /// TurnoverNr = Laufende Nr des Terminals.
        /// </summary>
        public string TurnoverNr { get; set; }

        /// <summary>
        /// Betrag (BCD  BCD bytes, most significant byte first) 
        /// </summary>
        public string Betrag { get; set; }

        /// <summary>
        /// zeit = Zeitpunkt im Terminal 
        /// </summary>
        public string BookingTime { get; set; }

        /// <summary>
        /// Buchungsdatum = Datumspunkt im Terminal laut Regionalsettings
        /// </summary>
        public DateTime BookingDate { get; set; }

        /// <summary>
        /// Parses CardTypeID as hex, so "0A" gives 10 before the enum lookup; a null or non-hex ID
        /// leaves id at 0.
        /// </summary>
        public ZVTCardTyp CardType
        {
            get
            {
                int id = 0;

                int.TryParse(CardTypeID, System.Globalization.NumberStyles.HexNumber,
                    System.Globalization.CultureInfo.InvariantCulture, out id);

                ZVTCardTyp pReturn = ZVTCardTyp.Undefinert;

                // Enum.TryParse accepts any numeric string, so a number with no named member, and
                // the 0 of a null or non-hex ID, are turned into Undefinert here.
                if (!Enum.TryParse(id.ToString(), out pReturn) || !Enum.IsDefined(typeof(ZVTCardTyp), pReturn)) pReturn = ZVTCardTyp.Undefinert;

                return pReturn;
            }
        }

        public string CardTypeID { get; set; }

        /// <summary>
        /// PAN/EF_ID contains coded data description.
        /// </summary>
        public string PAN { get; set; }


        /// <summary>
        /// DE 11 Primary Account Number
        /// </summary>
        public string BlockedArticel { get; set; }

        /// <summary>
        /// Block 83  .
        /// </summary>
        public string MoneyCardRecord { get; set; }

        /// <summary>
        /// Block 95
        /// Application Identifier (AID) (not for all PTs supported)
        /// </summary>
        public string AIDPar { get; set; }

        /// <summary>
        /// Block 95 
        /// Application Identifier (AID) at TAB file
        /// </summary>
        public string AID { get; set; }

        /// <summary>
        /// VUNumber = Verkaufseinheitsnummer eindeutige Nummer eines nachgeschalteten Kassensystem oder Kassabox 
        /// </summary>
        public string VUNumber { get; set; }

        /// <summary>
        /// Text to Display (30 char).
        /// </summary>
        public string AdditionalText { get; set; }

        /// <summary>
        /// Derived on every read from CardType, so it follows the current CardTypeID.
        /// </summary>
        public string CardName
        {
            get
            {
                return ECCardHelper.ECCardTypToName(CardType);
            }
        }

        /// <summary>
        /// Trance-Audit-Number
        /// </summary>
        public string TANr { get; set; }


        /// <summary>
        /// Orginär-Trace-Number
        /// </summary>
        public string OrgTrace { get; set; }

        /// <summary>
        /// Sequenz-Nummer
        /// </summary>
        public string SeqNr { get; set; }

        /// <summary>
        /// Zahlungsart
        /// </summary>
        public string Zahlungsart { get; set; }


        /// <summary>
        /// DE 41 Terminalname
        /// </summary>
        public string TerminalID { get; set; }

        /// <summary>
        /// DE 49 Währungskennung
        /// </summary>
        public string CC { get; set; }


        /// <summary>
        /// Receipt No
        /// </summary>
        public string ReceiptNr { get; set; }

        /// <summary>
        /// Exp-Date of EC Card (MMYY)
        /// </summary>
        public string Ablaufdatum { get; set; }


        /// <summary>
        /// Zahlungsstatus bzw. Achtung Resultat stimmt nicht ist hier bei AID ausgegeben
        /// </summary>
        public string ReturnCoe { get; set; }


        public string TransactionCode { get; set; }


        public bool TransactionState { get; set; } = false;

  

        /// <summary>
        /// TransactionState and TransactionCode, then each field of the response that is set,
        /// labelled as in the tag table of ZVTHelper.ConvertStringToZVTObject.
        /// </summary>
        public string GetLogText()
        {
            var fields = new (string Label, string Value)[]
            {
                ("Terminal-ID", TerminalID), ("Betrag", Betrag), ("TA-Nr.", TANr), ("Org. Trace", OrgTrace),
                ("Zeit", BookingTime), ("Datum", BookingDate == default ? null : BookingDate.ToString("dd.MM.yyyy")),
                ("Beleg-Nr.", ReceiptNr), ("Währungsart", CC), ("Ablaufdatum", Ablaufdatum), ("Seq.-Nr.", SeqNr),
                ("Zahlungsart", Zahlungsart), ("Rückgabecode", ReturnCoe), ("Turnover-Nr.", TurnoverNr), ("PAN", PAN),
                ("Card-Typ", CardTypeID == null ? null : CardName), ("AID", AID), ("VU-Nummer", VUNumber),
                ("Zusatztext", AdditionalText)
            };
            string text = "TransactionState: " + TransactionState + ", TransactionCode: " + TransactionCode;
            foreach (var field in fields)
            {
                if (!string.IsNullOrEmpty(field.Value)) text += ", " + field.Label + ": " + field.Value;
            }
            return text;
        }


    }
}
