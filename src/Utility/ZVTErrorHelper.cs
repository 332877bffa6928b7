/*
 * Translates a result code, given as a two-character string, into a German message for display.
 * getError uppercases the code, tests it against a fixed table of literals and returns the code
 * and message joined by " ==> ". Any code not listed falls back to "Systemfehler". The class holds
 * no state, so calls need no setup or ordering.
 */
namespace ZVT.Utility {
    /// <summary>
    /// Declared without an access modifier, so the class is internal and only code in the same
    /// assembly can reach getError.
    /// </summary>
    class ZVTErrorHelper {

        /// <summary>
        /// Returns the normalised code followed by " ==&gt; " and its message. The input must not
        /// be null, since ToUpper is called on it before any check. An empty or unlisted string is
        /// not rejected but yields the fallback text, e.g. getError("") gives " ==&gt;
        /// Systemfehler".
        /// </summary>
        public static string getError(string Fehler) {
            // Uppercasing lets lowercase input match the uppercase literals below, so "2b" finds
            // the "2B" entry. The uppercased value, not the caller's original, is what appears in
            // the returned string. Surrounding spaces are not trimmed, so " 05" matches nothing.
            Fehler = Fehler.ToUpper();
            // Fallback for any code that no branch below matches; it is the same text that "FF"
            // maps to, so the two cases differ only in the code shown before the arrow.
            string fehlermeldung = "Systemfehler";
            // Each check is a separate if with no else, so every comparison runs on each call.
            // Because all literals are distinct, at most one assignment happens and the order of
            // the lines does not change the result. Matching is exact and whole-string, so "5" or
            // "005" will not find "05". Example: "00" sets the message here and returns "00 ==>
            // Aktion erfolgreich/Bereit".
            if (Fehler.Equals("00")) fehlermeldung="Aktion erfolgreich/Bereit";
            // "0L" through "4L" contain a letter outside the hex digits, so this table has to
            // compare text rather than a parsed byte value.
            if (Fehler.Equals("4L")) fehlermeldung="Betrag gutgeschrieben";
            if (Fehler.Equals("3L")) fehlermeldung="Betrag storniert";
            if (Fehler.Equals("2L")) fehlermeldung="Tagesabschluss erfolgt";
            if (Fehler.Equals("1L")) fehlermeldung="Diagnose erfolgt";
            if (Fehler.Equals("1E")) fehlermeldung="Kommunikationsfehler";
            if (Fehler.Equals("0L")) fehlermeldung="Zahlung erfolgt";
            if (Fehler.Equals("02")) fehlermeldung="Zahlung nicht möglich. Telefonische Autorisierung notwendig";
            if (Fehler.Equals("03")) fehlermeldung="Vertragsnummer ungültig";
            if (Fehler.Equals("04")) fehlermeldung="Karte nicht zugelassen";
            if (Fehler.Equals("05")) fehlermeldung="Karte nicht zugelassen. Autorisierung wurde abgelehnt.";
            if (Fehler.Equals("06")) fehlermeldung="Netzdiagnose erforderlich";
            if (Fehler.Equals("09")) fehlermeldung="Verzögerung beim Autorisierungshost";
            if (Fehler.Equals("0C")) fehlermeldung="Transaktion ungültig";
            if (Fehler.Equals("0D")) fehlermeldung="Zahlung nicht möglich";
            if (Fehler.Equals("0E")) fehlermeldung="Karte ist ungültig. Kreditinstitut kontaktieren.";
            if (Fehler.Equals("15")) fehlermeldung="Vorgang konnte nicht bearbeitet werden. Hotline kontaktieren.";
            // Several codes share a message: "21" and "78" both give "Karte ist abgelaufen", and
            // "89" and "ED" both give "PIN-Pad defekt". A caller that needs the exact cause should
            // read the code before the arrow rather than compare message text.
            if (Fehler.Equals("21")) fehlermeldung="Karte ist abgelaufen";
            if (Fehler.Equals("22")) fehlermeldung="Transaktion nicht möglich";
            if (Fehler.Equals("28")) fehlermeldung="Funktion ist ungültig";
            if (Fehler.Equals("2B")) fehlermeldung="Zahlung nicht möglich. Karte einziehen!";
            if (Fehler.Equals("2E")) fehlermeldung="Karte ist ungültig";
            if (Fehler.Equals("33")) fehlermeldung="Limit wurde überschritten";
            if (Fehler.Equals("36")) fehlermeldung="Karte ist verfallen";
            if (Fehler.Equals("37")) fehlermeldung="Geheimzahl falsch eingegeben";
            if (Fehler.Equals("38")) fehlermeldung="Karte ist ungültig. Kartentyp beim Host nicht hinterlegt.";
            if (Fehler.Equals("39")) fehlermeldung="Storno nicht möglich. Falsche Karte verwendet.";
            if (Fehler.Equals("3A")) fehlermeldung="Transaktion für Terminal nicht akzeptiert. Hotline kontaktieren.";
            if (Fehler.Equals("3B")) fehlermeldung="Zahlung nicht möglich. Hotline kontaktieren.";
            if (Fehler.Equals("3D")) fehlermeldung="Karte in Sperrliste. Kreditinstitut konsultieren.";
            if (Fehler.Equals("3E")) fehlermeldung="Karte nicht zugelassen. Kreditinstitut konsultieren.";
            if (Fehler.Equals("40")) fehlermeldung="Storno nicht möglich. Ungültiger Betrag. ";
            if (Fehler.Equals("41")) fehlermeldung="Karte nicht zugelassen. Limit überschritten. Kreditinstitut konsultieren.";
            if (Fehler.Equals("4B")) fehlermeldung="Geheimzahl zu häufig falsch eingegeben";
            if (Fehler.Equals("4C")) fehlermeldung="Systemfehler. Netzdiagnose erforderlich.";
            if (Fehler.Equals("5B")) fehlermeldung="Vorgang nicht möglich";
            if (Fehler.Equals("60")) fehlermeldung="Verarbeitung derezit nicht möglich";
            if (Fehler.Equals("62")) fehlermeldung="Falsches Datum oder Uhrzeit";
            if (Fehler.Equals("64")) fehlermeldung="Karte nicht lesbar (LRC-/Parity-Fehler)";
            if (Fehler.Equals("65")) fehlermeldung="Kartendaten nicht vorhanden (Spurdaten oder Chip)";
            if (Fehler.Equals("66")) fehlermeldung="Verarbeitungsfehler (evtl. Problem mit Kartenleserverriegelung)";
            if (Fehler.Equals("67")) fehlermeldung="Funktion nicht für EC/Maestro-Karten zugelassen";
            if (Fehler.Equals("68")) fehlermeldung="Funktion nicht für Kredit-/Flottenkarten";
            if (Fehler.Equals("6A")) fehlermeldung="Umsatzspeicher voll";
            if (Fehler.Equals("6B")) fehlermeldung="Funktion deaktiviert (Nicht registriert)";
            if (Fehler.Equals("6C")) fehlermeldung="Abbruch durch Timeout oder Taste";
            if (Fehler.Equals("6E")) fehlermeldung="Karte in Sperrliste";
            if (Fehler.Equals("6F")) fehlermeldung="Ungültige Währung";
            if (Fehler.Equals("71")) fehlermeldung="Guthaben auf Karte zu klein (Chipkarte)";
            if (Fehler.Equals("72")) fehlermeldung="Fehler im Chip";
            if (Fehler.Equals("73")) fehlermeldung="Ungültige Kartendaten (Länderschlüssel, Luhn-Prüfsumme etc.)";
            if (Fehler.Equals("77")) fehlermeldung="Kassenschnitt fehlgeschalgen";
            if (Fehler.Equals("78")) fehlermeldung="Karte ist abgelaufen";
            if (Fehler.Equals("79")) fehlermeldung="Karte noch nicht gültig";
            if (Fehler.Equals("7A")) fehlermeldung="Unbekannte Karte";
            if (Fehler.Equals("7D")) fehlermeldung="Kommunikationsfehler zum Host";
            if (Fehler.Equals("83")) fehlermeldung="Funktion nicht möglich";
            if (Fehler.Equals("85")) fehlermeldung="Key fehlt";
            if (Fehler.Equals("89")) fehlermeldung="PIN-Pad defekt";
            if (Fehler.Equals("9A")) fehlermeldung="Kommunikationsfehler";
            if (Fehler.Equals("9B")) fehlermeldung="Kommunikationsstörung";
            // This code yields a wait notice rather than a failure, yet it is formatted like every
            // other entry, so the returned string alone does not mark a code as success, progress
            // or error.
            if (Fehler.Equals("9C")) fehlermeldung="Bitte warten...";
            if (Fehler.Equals("A0")) fehlermeldung="Empfänger nicht bereit";
            if (Fehler.Equals("A1")) fehlermeldung="Host antwortet nicht";
            if (Fehler.Equals("A3")) fehlermeldung="Keine Leitung";
            if (Fehler.Equals("A4")) fehlermeldung="Einreichung GeldKarte nicht möglich";
            if (Fehler.Equals("B1")) fehlermeldung="Speicher ist voll";
            if (Fehler.Equals("B2")) fehlermeldung="Händlerjournal ist voll";
            if (Fehler.Equals("B4")) fehlermeldung="Betrag wurde schon storniert";
            if (Fehler.Equals("B5")) fehlermeldung="Storno nicht möglich";
            if (Fehler.Equals("B7")) fehlermeldung="Vorautorisierung falsch oder Betrag falsch";
            if (Fehler.Equals("B8")) fehlermeldung="Fehler bei der Vorautorisierung";
            if (Fehler.Equals("BF")) fehlermeldung="Spannung zu niedrig";
            if (Fehler.Equals("C0")) fehlermeldung="Kartenleserverriegelung defekt";
            if (Fehler.Equals("C1")) fehlermeldung="HK-Sperre";
            if (Fehler.Equals("C2")) fehlermeldung="Diagnose erforderlich";
            if (Fehler.Equals("C3")) fehlermeldung="Maximalbetrag überschritten";
            if (Fehler.Equals("C4")) fehlermeldung="Kartenprofile ungültig.";
            if (Fehler.Equals("C5")) fehlermeldung="Zahlungsverfahren wird nicht unterstützt";
            if (Fehler.Equals("C6")) fehlermeldung="Währung nicht verwendbar";
            if (Fehler.Equals("C8")) fehlermeldung="Betrag zu klein";
            if (Fehler.Equals("C9")) fehlermeldung="Maximaler Transaktionsbetrag zu gering";
            if (Fehler.Equals("CB")) fehlermeldung="Funktion nur in EURO (978) erlaubt";
            if (Fehler.Equals("CC")) fehlermeldung="Drucker nicht bereit";
            if (Fehler.Equals("D2")) fehlermeldung="Funktion für Servicekarten/Bankkundenkarten nicht zugelassen";
            if (Fehler.Equals("DC")) fehlermeldung="Karte wurde gesteckt";
            if (Fehler.Equals("DD")) fehlermeldung="Fehler beim Karte auswerfen";
            if (Fehler.Equals("DE")) fehlermeldung="Fehler beim Karte einziehen";
            if (Fehler.Equals("E2")) fehlermeldung="Kommunikationsstörung Kartenleser";
            if (Fehler.Equals("E3")) fehlermeldung="Cutter geschlossen";
            if (Fehler.Equals("E7")) fehlermeldung="Warengruppe nicht gefunden";
            if (Fehler.Equals("E8")) fehlermeldung="Warengruppentabelle nicht geladen";
            if (Fehler.Equals("E9")) fehlermeldung="Sperrcode nicht zugelassen";
            if (Fehler.Equals("EA")) fehlermeldung="Kartencode nicht zugelassen";
            if (Fehler.Equals("EB")) fehlermeldung="Funktion nicht durchführbar";
            if (Fehler.Equals("EC")) fehlermeldung="PIN-Verarbeitung nicht möglich";
            if (Fehler.Equals("ED")) fehlermeldung="PIN-Pad defekt";
            if (Fehler.Equals("F0")) fehlermeldung="Offene Kassenschnitte vorhanden";
            if (Fehler.Equals("F1")) fehlermeldung="Autorisierung offline Fehler";
            if (Fehler.Equals("F5")) fehlermeldung="OPT-Fehler";
            if (Fehler.Equals("F6")) fehlermeldung="OPT-Daten nicht vorhanden";
            if (Fehler.Equals("FA")) fehlermeldung="Fehler beim Übertragen von Offline-Transaktionen (Clearingfehler)";
            if (Fehler.Equals("FB")) fehlermeldung="Umsatzdatensatz ungültig";
            if (Fehler.Equals("FC")) fehlermeldung="Gerät nicht vorhanden oder Kommunikationsstörung";
            if (Fehler.Equals("FD")) fehlermeldung="Baudrate nicht unterstützt";
            if (Fehler.Equals("FE")) fehlermeldung="Register unbekannt";
            // Listed explicitly though it repeats the default; removing it would not change any
            // output.
            if (Fehler.Equals("FF")) fehlermeldung="Systemfehler";
            // The uppercased code always leads the result, so it can be recovered as the text
            // before " ==> ". Example trace: "6c" becomes "6C", matches the entry for 6C, and the
            // result is "6C ==> Abbruch durch Timeout oder Taste".
            return Fehler+" ==> "+fehlermeldung;
        }

        /// <summary>
        /// Public parameterless constructor with an empty body; instances carry no fields, and
        /// getError, being static, is called on the type rather than on an instance.
        /// </summary>
        public ZVTErrorHelper() {
            
        }
    }
}
