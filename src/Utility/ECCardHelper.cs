/*
 * Translates card types in both directions between the ZVTCardTyp enumeration and fixed display
 * texts held in public static string fields. StringToEcKarteName walks an if/else chain that
 * compares its argument with each field in turn. It returns the enum member paired with the first
 * equal field, or ZVTCardTyp.Undefinert when nothing matches. ECCardTypToName does the reverse
 * with a switch that returns the paired field, falling back to the Undefiniert text. Both methods
 * read the same fields at call time, so a change to one field alters both directions at once, and
 * no call order is required.
 */
using System;
using ZVT.ZVTEnums;

namespace ZVT.Utility
{
    /// <summary>
    /// Holds no instance state: every member is static, so callers use the class name directly.
    /// Each card type has three parts that must be kept in step: a field, a branch in
    /// StringToEcKarteName and a case in ECCardTypToName. If one of these is missing, that type
    /// falls through to the undefined result in whichever direction lacks it.
    /// </summary>
    public class ECCardHelper
    {
        /// <summary>
        /// Each ...Text field is the display text for one ZVTCardTyp member. The fields are plain
        /// static fields, not const or readonly, so any code can reassign them. Both lookup methods
        /// read the current value on every call, which keeps the two directions consistent with
        /// each other after such a change.
        /// </summary>
        public static string DouglasCardText = "DouglasCard";
        /// <summary>
        /// The trailing hyphen is part of the value, so StringToEcKarteName returns
        /// ZVTCardTyp.eccardObsolete only for input that ends with that hyphen. The same text
        /// without the hyphen matches no branch and yields ZVTCardTyp.Undefinert.
        /// </summary>
        public static string eccardObsoleteText = "ec-card-Obsolete-";
        /// <summary>
        /// The ampersand is stored literally and compared literally. Nothing in this class escapes
        /// or unescapes text, so input carrying an encoded form of the character will not match
        /// this field.
        /// </summary>
        public static string MilesMoreText = "Miles&More";
        /// <summary>
        /// The parentheses belong to the text. Input "RFU" without them is not equal to this field,
        /// and since no other field holds "RFU", it resolves to ZVTCardTyp.Undefinert.
        /// </summary>
        public static string RFUText = "(RFU)";
        public static string girocardText = "girocard";
        public static string MastercardText = "Mastercard";
        public static string EAPSText = "EAPS";
        public static string AmericanExpressText = "American Express";
        /// <summary>
        /// The slash is an ordinary character in the comparison, and both halves together form one
        /// value. Input naming only one half does not match and falls through to the undefined
        /// result.
        /// </summary>
        public static string DebitadviceEMVChipText = "Debit advice/EMV-Chip";
        public static string VisaText = "Visa";
        public static string VISAelectronText = "VISA electron";
        public static string DinersText = "Diners";
        public static string VPAYText = "V PAY";
        public static string JCBText = "JCB";
        public static string REKAText = "REKA Card";
        public static string EssoFlottenkartenText = "Esso Flottenkarte";
        public static string HappinessCardsText = "Happiness Cards";
        public static string DKVSVGText = "DKV/SVG";
        public static string transactGeschenkkarteText = "transact Geschenkkarte";
        public static string ShellFlottenkarteText = "Shell Flottenkarte";
        public static string PayeasyText = "Payeasy";
        public static string DEAText = "DEA";
        public static string bonacardPOINTSText = "bonacard POINTS";
        public static string LeaseplanText = "Leaseplan";
        public static string boncardPAYText = "boncard PAY";
        /// <summary>
        /// Comparison is case-sensitive and ordinal, so "OK" matches this field while "ok" or "Ok"
        /// matches nothing and yields ZVTCardTyp.Undefinert.
        /// </summary>
        public static string OKText = "OK";
        public static string KlarmobilText = "Klarmobil";
        public static string UTAText = "UTA";
        public static string MobileWorldText = "Mobile World";
        public static string GeldkarteText = "Geldkarte";
        public static string UkashText = "Ukash";
        public static string HessolText = "Hessol";
        public static string WallieText = "Wallie";
        public static string LomoText = "Lomo";
        public static string MyOneText = "MyOne";
        public static string WoehrlText = "Woehrl";
        public static string GutscheinkarteDOUGLASGruppeText = "Gutscheinkarte DOUGLAS Gruppe";
        public static string BreuningerText = "Breuninger";
        public static string ABOCardText = "ABO Card";
        public static string BSWText = "BSW";
        public static string BonusCardText = "BonusCard";
        public static string ComfortCardText = "Comfort Card";
        public static string CCCCommitCardText = "CCC Commit Card";
        public static string YESSSText = "YESSS";
        public static string DataStandardsDASText = "DataStandards (DAS)";
        public static string MaestroText = "Maestro";
        /// <summary>
        /// This value has no space, so input "Gift Card" is a different string and, with no field
        /// holding it, maps to ZVTCardTyp.Undefinert. Whitespace is never trimmed before comparing,
        /// so a trailing space in otherwise correct input also breaks the match.
        /// </summary>
        public static string GiftCardText = "GiftCard";
        public static string EasycardsText = "Easycards";
        public static string JelmoliCardText = "Jelmoli Card";
        public static string CitiShoppingText = "CitiShopping";
        public static string JGeschenkkarteText = "J-Geschenkkarte";
        public static string EuroRealTeleCashText = "EuroReal (TeleCash)";
        public static string JubinText = "Jubin";
        public static string HertieText = "Hertie";
        public static string ManorCardText = "ManorCard";
        public static string GoertzText = "Goertz";
        public static string PowerCardText = "Power Card";
        public static string LafayetteText = "Lafayette";
        public static string SupercardplusText = "Supercard plus";
        public static string HeinemannText = "Heinemann";
        public static string SwissBonusCardText = "SwissBonus Card";
        public static string HarleyDavidsonText = "Harley Davidson";
        public static string SwissCadeauText = "SwissCadeau";
        public static string ShoppingPlusText = "Shopping Plus";
        public static string TetoraText = "Tetora";
        public static string FamilyDentCardText = "Family Dent Card";
        public static string WIRcardText = "WIRcard";
        public static string KarstadtClubText = "Karstadt Club";
        public static string PostcardPostfinanceCardText = "Postcard (Postfinance Card)";
        public static string HagebauPartnerCardText = "Hagebau Partner Card";
        public static string LebaraText = "Lebara";
        public static string LycamobileText = "Lycamobile";
        public static string GTMobileText = "GT Mobile";
        public static string HPText = "HP";
        public static string epayGutscheinkarteText = "epay Gutscheinkarte";
        public static string IKEAFamilyPlusText = "IKEA Family Plus";
        public static string KarstadtBonusCardText = "Karstadt Bonus Card";
        public static string KochCardPlusText = "Koch Card Plus";
        public static string YapitalText = "Yapital";
        public static string XTRACardText = "XTRA Card";
        public static string PayAtMatchText = "Pay-At-Match";
        public static string OptimusText = "Optimus";
        /// <summary>
        /// This value and LunchCardText share words but differ in the hyphenated part. Whole-string
        /// equality keeps them apart, so "Lunch Card" resolves only to ZVTCardTyp.LunchCard and
        /// never to ZVTCardTyp.LunchCheckCard.
        /// </summary>
        public static string LunchCheckCardText = "Lunch-Check Card";
        public static string VWClubText = "VW Club";
        public static string TankstellenNetzDeutschlandText = "Tankstellen-Netz Deutschland";
        public static string ScandlinesText = "Scandlines";
        public static string BancontactMisterCashText = "Bancontact-MisterCash";
        /// <summary>
        /// This text and CastCustomerCardBonuscaptureText differ only after the comma.
        /// StringToEcKarteName tests the bonus-capture field before this one, the reverse of the
        /// declaration order. That changes nothing as long as the two values stay different.
        /// </summary>
        public static string CastCustomerCardPaymentfunctionText = "Cast Customer-Card, Payment-function";
        public static string PAYBACKPAYText = "PAYBACK-PAY";
        public static string CastCustomerCardBonuscaptureText = "Cast Customer-Card, Bonus-capture";
        public static string ValueMasterText = "ValueMaster";
        public static string ECMcardText = "ECMcard";
        public static string OrlenFlottenkarteText = "Orlen Flottenkarte";
        public static string SolitairCardText = "Solitair Card";
        public static string OrlenStarCardText = "Orlen-Star-Card";
        public static string BlauworldText = "Blauworld";
        public static string ALIPAYText = "ALIPAY";
        public static string REAGutscheinundBonuskarteText = "REA Gutschein- und Bonuskarte";
        public static string RothText = "Roth";
        /// <summary>
        /// This value starts with the same characters as RothText, but == compares whole strings.
        /// So "Roth TP" resolves to ZVTCardTyp.RothTP and is never caught by the earlier Roth
        /// branch. No prefix or substring matching takes place anywhere in the chain.
        /// </summary>
        public static string RothTPText = "Roth TP";
        public static string EuroWAGText = "EuroWAG";
        public static string PorschecardText = "Porsche-card";
        /// <summary>
        /// This value, ÖAMTCcardText and PräsentcardText contain non-ASCII letters. The comparison
        /// is ordinal on UTF-16 code units with no Unicode normalization. If input and field encode
        /// an umlaut differently (one precomposed character versus a base letter plus a combining
        /// mark), they are unequal even though they render alike.
        /// </summary>
        public static string ARBÖcardText = "ARBÖ-card";
        public static string ÖAMTCcardText = "ÖAMTC-card";
        public static string NettoAppText = "Netto-App";
        public static string GroupCardText = "GroupCard";
        /// <summary>
        /// This value shares its leading word with ALIPAYText, but only the exact whole text
        /// selects ZVTCardTyp.ALIPAYPOSModel2. The "@" sign and the spaces must be present exactly
        /// as written.
        /// </summary>
        public static string ALIPAYPOSModel2Text = "ALIPAY @POS-Model 2";
        public static string ChequeDejeunerUPSlovenskoText = "Cheque Dejeuner / UP Slovensko";
        public static string CallioGastroText = "Callio Gastro";
        public static string DOXXText = "DOXX";
        public static string InstantPaymentText = "Instant Payment";
        public static string AVIAPrePaidKarteText = "AVIA PrePaid Karte";
        public static string AirPlusText = "AirPlus";
        public static string HornbachProfiText = "Hornbach Profi";
        public static string HornbachProjektweltText = "Hornbach Projektwelt";
        public static string WeatFlottenkarteText = "Weat Flottenkarte";
        public static string GDBFlottenkarteText = "GDB Flottenkarte";
        public static string DKVblueFlottenkarteText = "DKV blue Flottenkarte";
        public static string ConoccoJetFlottenkarteText = "Conocco/Jet Flottenkarte";
        public static string GulfcardText = "Gulf card";
        public static string EurotraficFlottenkarteText = "Eurotrafic Flottenkarte";
        public static string WestfalenFlottenkarteText = "Westfalen Flottenkarte";
        public static string ElfFlottenkarteText = "Elf Flottenkarte";
        public static string PräsentcardText = "Präsentcard";
        public static string AgipFlottenkarteText = "Agip Flottenkarte";
        public static string HornbachGutscheinkarteText = "Hornbach Gutscheinkarte";
        public static string TotalFlottenkarteText = "Total Flottenkarte";
        public static string AVIAText = "AVIA";
        public static string BFTText = "BFT";
        public static string RoutexFlottenkarteText = "Routex Flottenkarte";
        public static string PANDieselFlottenkarteText = "PAN-Diesel Flottenkarte";
        public static string BayWaText = "BayWa";
        public static string GAZcardRoadrunnerCardText = "GAZ-card/Roadrunner-Card";
        public static string GoCardsText = "Go-Cards";
        public static string XNetCardText = "XNet-Card";
        /// <summary>
        /// The identifier and the stored text differ: this field pairs with
        /// ZVTCardTyp.PaysafeCardPaysafeCard, yet its value ends in "Blue". ECCardTypToName
        /// therefore returns the stored value, not anything derived from the member name, and
        /// StringToEcKarteName recognizes only the stored value.
        /// </summary>
        public static string PaysafeCardPaysafeCardText = "PaysafeCard Blue";
        /// <summary>
        /// This field differs from the previous one only in its final word. Swapping the two values
        /// would silently swap which enum member each text yields, in both methods at once.
        /// </summary>
        public static string PaysafeCardRedText = "PaysafeCard Red";
        public static string Tele2Text = "Tele 2";
        public static string SunriseText = "Sunrise";
        public static string SorenaZEDText = "Sorena ZED";
        public static string QuamnowcardText = "Quam now-card";
        public static string MoxUniversalText = "Mox Universal";
        public static string MoxCallingCardText = "Mox Calling Card";
        public static string LoopCardText = "Loop Card";
        public static string GoBananasText = "Go Bananas";
        /// <summary>
        /// The spaces around the ampersand are part of the value. The same words written without
        /// them are a different string and fall through to ZVTCardTyp.Undefinert.
        /// </summary>
        public static string FreeEasycardText = "Free & Easy card";
        public static string CallyaCardText = "Callya-Card";
        public static string VCSDAFAText = "VCS-DAFA";
        public static string CaravaningCardText = "Caravaning-Card";
        public static string AirPlusCargoText = "AirPlus Cargo";
        public static string HEMcardText = "HEM-card";
        public static string DankortText = "Dankort";
        /// <summary>
        /// This value contains DankortText's value after a slash. Because matching is exact, input
        /// equal to DankortText never reaches ZVTCardTyp.VISADankort, and input equal to this text
        /// never reaches ZVTCardTyp.Dankort.
        /// </summary>
        public static string VISADankortText = "VISA/Dankort";
        public static string CUPcardText = "CUP-card";
        public static string MangocardText = "Mango-card";
        public static string PaybackpaymentcardText = "Payback payment-card";
        public static string LunchCardText = "Lunch Card";
        public static string PaybackwoPaymentText = "Payback w/o Payment";
        public static string MicromoneyText = "Micromoney";
        public static string TcardText = "T-card";
        public static string BlauText = "Blau";
        public static string BILDMobilText = "BILDMobil";
        public static string CongstarText = "Congstar";
        /// <summary>
        /// The three C3 fields begin alike, but each resolves only on its full text. The chain
        /// checks them in the same order in which they are declared.
        /// </summary>
        public static string C3BestminutesText = "C3 Bestminutes";
        public static string C3BestcardText = "C3 Bestcard";
        public static string C3CallingcardText = "C3 Callingcard";
        public static string EDEKAMOBILText = "EDEKAMOBIL";
        public static string XTRAPINText = "XTRA-PIN";
        public static string KlimacardText = "Klimacard";
        /// <summary>
        /// The three ICP fields are separate entries. Sharing a prefix does not group them, and
        /// each text selects only its own member in either direction.
        /// </summary>
        public static string ICPInternationalFlottenkarteText = "ICP-International Flottenkarte";
        public static string ICPGutscheinkarteText = "ICP-Gutscheinkarte";
        public static string ICPBonuskarteText = "ICP-Bonuskarte";
        public static string AustriaCardText = "Austria Card";
        public static string ConCardisGeschenkkarteText = "ConCardis Geschenkkarte";
        public static string TeleCashGutscheinkarteText = "TeleCash Gutscheinkarte";
        public static string ShellprivatelabelcreditcardsText = "Shell private label credit cards";
        public static string ADACText = "ADAC";
        public static string ShellClubsmartText = "Shell Clubsmart";
        public static string ShellPrePaidCardText = "Shell Pre-Paid-Card";
        public static string ShellMasterCardText = "Shell Master-Card";
        public static string blauMexZahlkarteText = "blauMex Zahlkarte";
        public static string FiatLanciaAlfaServicecardText = "Fiat-Lancia-Alfa Servicecard";
        public static string NissanKarteText = "Nissan-Karte";
        public static string ÖBBVorteilskarteText = "ÖBB Vorteilskarte";
        public static string ÖsterreichTicketText = "Österreich Ticket";
        public static string ShopinKarteText = "Shopin-Karte";
        public static string TlapaKarteText = "Tlapa-Karte";
        public static string DiscoverCardText = "Discover Card";
        /// <summary>
        /// This value holds a plus sign, an ampersand and parentheses. None of these has special
        /// meaning, because the lookup is plain string equality, not a pattern or regular
        /// expression.
        /// </summary>
        public static string ffKartefreiflottKarteText = "f+f-Karte (frei & flott-Karte)";
        public static string SyrconText = "Syrcon";
        public static string CitybikeCardText = "Citybike Card";
        /// <summary>
        /// FrageStellenText1, FrageStellenText2 and FrageStellenText3 are compared in that relative
        /// order, late in the chain. If any of them holds the same text as another or as an earlier
        /// field, input equal to that text returns the earliest matching member. The later
        /// FrageStellen members can then be reached only through ECCardTypToName, never from text.
        /// </summary>
        public static string FrageStellenText1 = "";
        public static string FrageStellenText2 = "";
        public static string IKEAFAMILYBezahlkarteText = "IKEA FAMILY Bezahlkarte";
        public static string IkanoShoppingcardText = "Ikano Shopping card";
        public static string IntercardGutscheinkarteText = "Intercard Gutscheinkarte";
        public static string IntercardKundenkarteText = "Intercard Kundenkarte";
        public static string MMGutscheinkarteText = "M&M-Gutscheinkarte";
        public static string MontradacardText = "Montrada card";
        public static string CPCustomerCardText = "CP Customer Card";
        /// <summary>
        /// This value is written without spaces, unlike AmericanExpressText. The two are unrelated
        /// entries for matching purposes, and neither text resolves to the other's member.
        /// </summary>
        public static string AmexMembershipRewardText = "AmexMembershipReward";
        public static string FONICText = "FONIC";
        public static string OTELODEText = "OTELO DE";
        public static string SIMYOText = "SIMYO";
        public static string SchleckerSmobilText = "Schlecker Smobil";
        public static string SchleckerZusatzprodukteText = "Schlecker Zusatzprodukte";
        public static string CHRISTGutscheinkarteText = "CHRIST Gutscheinkarte";
        /// <summary>
        /// The hyphen is significant: "IQ Card" or "IQCard" equals no field and yields
        /// ZVTCardTyp.Undefinert.
        /// </summary>
        public static string IQCardText = "IQ-Card";
        public static string AVSGutscheinkartePontosText = "AVS Gutscheinkarte (Pontos)";
        public static string NovofleetCardText = "Novofleet Card";
        /// <summary>
        /// This is the last field tested by StringToEcKarteName. Input that reaches this point
        /// without a match ends in the ZVTCardTyp.Undefinert fallback.
        /// </summary>
        public static string FrageStellenText3 = "";

        /// <summary>
        /// ECCardTypToName's default branch returns this text for any ZVTCardTyp value that has no
        /// case there. StringToEcKarteName never compares its input against this field. Round trip:
        /// ECCardTypToName(ZVTCardTyp.Undefinert) gives "Undefiniert", and
        /// StringToEcKarteName("Undefiniert") reaches the fallback and gives ZVTCardTyp.Undefinert
        /// again.
        /// </summary>
        public static string Undefiniert = "Undefiniert";
        
        /// <summary>
        /// Resolves a display text to its ZVTCardTyp member by exact, case-sensitive ordinal
        /// equality against each ...Text field in turn, returning on the first hit. Example:
        /// "GiftCard" passes the branches above GiftCardText, equals it and returns
        /// ZVTCardTyp.GiftCard. "giftcard" or "GiftCard " equals no field and returns
        /// ZVTCardTyp.Undefinert. The method signals failure in no other way, so callers must check
        /// for ZVTCardTyp.Undefinert themselves.
        /// </summary>
        public static ZVTCardTyp StringToEcKarteName(string pEcKarteText)
        {
            // The string == operator treats null as an ordinary value: with the declared field
            // values, a null argument equals none of them, so the method returns
            // ZVTCardTyp.Undefinert rather than throwing. Each earlier branch costs one
            // comparison, so unknown text pays for every branch before the fallback. Branch order
            // decides the result only when two fields hold equal text; then the earlier one wins.
            if (pEcKarteText == DouglasCardText) return ZVTCardTyp.DouglasCard;
            else if (pEcKarteText == eccardObsoleteText) return ZVTCardTyp.eccardObsolete;
            else if (pEcKarteText == MilesMoreText) return ZVTCardTyp.MilesMore;
            else if (pEcKarteText == RFUText) return ZVTCardTyp.RFU;
            else if (pEcKarteText == girocardText) return ZVTCardTyp.girocard;
            else if (pEcKarteText == MastercardText) return ZVTCardTyp.Mastercard;
            else if (pEcKarteText == EAPSText) return ZVTCardTyp.EAPS;
            else if (pEcKarteText == AmericanExpressText) return ZVTCardTyp.AmericanExpress;
            else if (pEcKarteText == DebitadviceEMVChipText) return ZVTCardTyp.DebitadviceEMVChip;
            else if (pEcKarteText == VisaText) return ZVTCardTyp.Visa;
            else if (pEcKarteText == VISAelectronText) return ZVTCardTyp.VISAelectron;
            else if (pEcKarteText == DinersText) return ZVTCardTyp.Diners;
            else if (pEcKarteText == VPAYText) return ZVTCardTyp.VPAY;
            else if (pEcKarteText == JCBText) return ZVTCardTyp.JCB;
            else if (pEcKarteText == REKAText) return ZVTCardTyp.REKA;
            else if (pEcKarteText == EssoFlottenkartenText) return ZVTCardTyp.EssoFlottenkarten;
            else if (pEcKarteText == HappinessCardsText) return ZVTCardTyp.HappinessCards;
            else if (pEcKarteText == DKVSVGText) return ZVTCardTyp.DKVSVG;
            else if (pEcKarteText == transactGeschenkkarteText) return ZVTCardTyp.transactGeschenkkarte;
            else if (pEcKarteText == ShellFlottenkarteText) return ZVTCardTyp.ShellFlottenkarte;
            else if (pEcKarteText == PayeasyText) return ZVTCardTyp.Payeasy;
            else if (pEcKarteText == DEAText) return ZVTCardTyp.DEA;
            else if (pEcKarteText == bonacardPOINTSText) return ZVTCardTyp.bonacardPOINTS;
            else if (pEcKarteText == LeaseplanText) return ZVTCardTyp.Leaseplan;
            else if (pEcKarteText == boncardPAYText) return ZVTCardTyp.boncardPAY;
            else if (pEcKarteText == OKText) return ZVTCardTyp.OK;
            else if (pEcKarteText == KlarmobilText) return ZVTCardTyp.Klarmobil;
            else if (pEcKarteText == UTAText) return ZVTCardTyp.UTA;
            else if (pEcKarteText == MobileWorldText) return ZVTCardTyp.MobileWorld;
            else if (pEcKarteText == GeldkarteText) return ZVTCardTyp.Geldkarte;
            else if (pEcKarteText == UkashText) return ZVTCardTyp.Ukash;
            else if (pEcKarteText == HessolText) return ZVTCardTyp.Hessol;
            else if (pEcKarteText == WallieText) return ZVTCardTyp.Wallie;
            else if (pEcKarteText == LomoText) return ZVTCardTyp.Lomo;
            else if (pEcKarteText == MyOneText) return ZVTCardTyp.MyOne;
            else if (pEcKarteText == WoehrlText) return ZVTCardTyp.Woehrl;
            else if (pEcKarteText == GutscheinkarteDOUGLASGruppeText) return ZVTCardTyp.GutscheinkarteDOUGLASGruppe;
            else if (pEcKarteText == BreuningerText) return ZVTCardTyp.Breuninger;
            else if (pEcKarteText == ABOCardText) return ZVTCardTyp.ABOCard;
            else if (pEcKarteText == BSWText) return ZVTCardTyp.BSW;
            else if (pEcKarteText == BonusCardText) return ZVTCardTyp.BonusCard;
            else if (pEcKarteText == ComfortCardText) return ZVTCardTyp.ComfortCard;
            else if (pEcKarteText == CCCCommitCardText) return ZVTCardTyp.CCCCommitCard;
            else if (pEcKarteText == YESSSText) return ZVTCardTyp.YESSS;
            else if (pEcKarteText == DataStandardsDASText) return ZVTCardTyp.DataStandardsDAS;
            else if (pEcKarteText == MaestroText) return ZVTCardTyp.Maestro;
            else if (pEcKarteText == GiftCardText) return ZVTCardTyp.GiftCard;
            else if (pEcKarteText == EasycardsText) return ZVTCardTyp.Easycards;
            else if (pEcKarteText == JelmoliCardText) return ZVTCardTyp.JelmoliCard;
            else if (pEcKarteText == CitiShoppingText) return ZVTCardTyp.CitiShopping;
            else if (pEcKarteText == JGeschenkkarteText) return ZVTCardTyp.JGeschenkkarte;
            else if (pEcKarteText == EuroRealTeleCashText) return ZVTCardTyp.EuroRealTeleCash;
            else if (pEcKarteText == JubinText) return ZVTCardTyp.Jubin;
            else if (pEcKarteText == HertieText) return ZVTCardTyp.Hertie;
            else if (pEcKarteText == ManorCardText) return ZVTCardTyp.ManorCard;
            else if (pEcKarteText == GoertzText) return ZVTCardTyp.Goertz;
            else if (pEcKarteText == PowerCardText) return ZVTCardTyp.PowerCard;
            else if (pEcKarteText == LafayetteText) return ZVTCardTyp.Lafayette;
            else if (pEcKarteText == SupercardplusText) return ZVTCardTyp.Supercardplus;
            else if (pEcKarteText == HeinemannText) return ZVTCardTyp.Heinemann;
            else if (pEcKarteText == SwissBonusCardText) return ZVTCardTyp.SwissBonusCard;
            else if (pEcKarteText == HarleyDavidsonText) return ZVTCardTyp.HarleyDavidson;
            else if (pEcKarteText == SwissCadeauText) return ZVTCardTyp.SwissCadeau;
            else if (pEcKarteText == ShoppingPlusText) return ZVTCardTyp.ShoppingPlus;
            else if (pEcKarteText == TetoraText) return ZVTCardTyp.Tetora;
            else if (pEcKarteText == FamilyDentCardText) return ZVTCardTyp.FamilyDentCard;
            else if (pEcKarteText == WIRcardText) return ZVTCardTyp.WIRcard;
            else if (pEcKarteText == KarstadtClubText) return ZVTCardTyp.KarstadtClub;
            else if (pEcKarteText == PostcardPostfinanceCardText) return ZVTCardTyp.PostcardPostfinanceCard;
            else if (pEcKarteText == HagebauPartnerCardText) return ZVTCardTyp.HagebauPartnerCard;
            else if (pEcKarteText == LebaraText) return ZVTCardTyp.Lebara;
            else if (pEcKarteText == LycamobileText) return ZVTCardTyp.Lycamobile;
            else if (pEcKarteText == GTMobileText) return ZVTCardTyp.GTMobile;
            else if (pEcKarteText == HPText) return ZVTCardTyp.HP;
            else if (pEcKarteText == epayGutscheinkarteText) return ZVTCardTyp.epayGutscheinkarte;
            else if (pEcKarteText == IKEAFamilyPlusText) return ZVTCardTyp.IKEAFamilyPlus;
            else if (pEcKarteText == KarstadtBonusCardText) return ZVTCardTyp.KarstadtBonusCard;
            else if (pEcKarteText == KochCardPlusText) return ZVTCardTyp.KochCardPlus;
            else if (pEcKarteText == YapitalText) return ZVTCardTyp.Yapital;
            else if (pEcKarteText == XTRACardText) return ZVTCardTyp.XTRACard;
            else if (pEcKarteText == PayAtMatchText) return ZVTCardTyp.PayAtMatch;
            else if (pEcKarteText == OptimusText) return ZVTCardTyp.Optimus;
            else if (pEcKarteText == LunchCheckCardText) return ZVTCardTyp.LunchCheckCard;
            else if (pEcKarteText == VWClubText) return ZVTCardTyp.VWClub;
            else if (pEcKarteText == TankstellenNetzDeutschlandText) return ZVTCardTyp.TankstellenNetzDeutschland;
            else if (pEcKarteText == ScandlinesText) return ZVTCardTyp.Scandlines;
            else if (pEcKarteText == BancontactMisterCashText) return ZVTCardTyp.BancontactMisterCash;
            else if (pEcKarteText == CastCustomerCardBonuscaptureText) return ZVTCardTyp.CastCustomerCardBonuscapture;
            else if (pEcKarteText == PAYBACKPAYText) return ZVTCardTyp.PAYBACKPAY;
            else if (pEcKarteText == CastCustomerCardPaymentfunctionText) return ZVTCardTyp.CastCustomerCardPaymentfunction;
            else if (pEcKarteText == ValueMasterText) return ZVTCardTyp.ValueMaster;
            else if (pEcKarteText == ECMcardText) return ZVTCardTyp.ECMcard;
            else if (pEcKarteText == OrlenFlottenkarteText) return ZVTCardTyp.OrlenFlottenkarte;
            else if (pEcKarteText == SolitairCardText) return ZVTCardTyp.SolitairCard;
            else if (pEcKarteText == OrlenStarCardText) return ZVTCardTyp.OrlenStarCard;
            else if (pEcKarteText == BlauworldText) return ZVTCardTyp.Blauworld;
            else if (pEcKarteText == ALIPAYText) return ZVTCardTyp.ALIPAY;
            else if (pEcKarteText == REAGutscheinundBonuskarteText) return ZVTCardTyp.REAGutscheinundBonuskarte;
            else if (pEcKarteText == RothText) return ZVTCardTyp.Roth;
            else if (pEcKarteText == RothTPText) return ZVTCardTyp.RothTP;
            else if (pEcKarteText == EuroWAGText) return ZVTCardTyp.EuroWAG;
            else if (pEcKarteText == PorschecardText) return ZVTCardTyp.Porschecard;
            else if (pEcKarteText == ARBÖcardText) return ZVTCardTyp.ARBÖcard;
            else if (pEcKarteText == ÖAMTCcardText) return ZVTCardTyp.ÖAMTCcard;
            else if (pEcKarteText == NettoAppText) return ZVTCardTyp.NettoApp;
            else if (pEcKarteText == GroupCardText) return ZVTCardTyp.GroupCard;
            else if (pEcKarteText == ALIPAYPOSModel2Text) return ZVTCardTyp.ALIPAYPOSModel2;
            else if (pEcKarteText == ChequeDejeunerUPSlovenskoText) return ZVTCardTyp.ChequeDejeunerUPSlovensko;
            else if (pEcKarteText == CallioGastroText) return ZVTCardTyp.CallioGastro;
            else if (pEcKarteText == DOXXText) return ZVTCardTyp.DOXX;
            else if (pEcKarteText == InstantPaymentText) return ZVTCardTyp.InstantPayment;
            else if (pEcKarteText == AVIAPrePaidKarteText) return ZVTCardTyp.AVIAPrePaidKarte;
            else if (pEcKarteText == AirPlusText) return ZVTCardTyp.AirPlus;
            else if (pEcKarteText == HornbachProfiText) return ZVTCardTyp.HornbachProfi;
            else if (pEcKarteText == HornbachProjektweltText) return ZVTCardTyp.HornbachProjektwelt;
            else if (pEcKarteText == WeatFlottenkarteText) return ZVTCardTyp.WeatFlottenkarte;
            else if (pEcKarteText == GDBFlottenkarteText) return ZVTCardTyp.GDBFlottenkarte;
            else if (pEcKarteText == DKVblueFlottenkarteText) return ZVTCardTyp.DKVblueFlottenkarte;
            else if (pEcKarteText == ConoccoJetFlottenkarteText) return ZVTCardTyp.ConoccoJetFlottenkarte;
            else if (pEcKarteText == GulfcardText) return ZVTCardTyp.Gulfcard;
            else if (pEcKarteText == EurotraficFlottenkarteText) return ZVTCardTyp.EurotraficFlottenkarte;
            else if (pEcKarteText == WestfalenFlottenkarteText) return ZVTCardTyp.WestfalenFlottenkarte;
            else if (pEcKarteText == ElfFlottenkarteText) return ZVTCardTyp.ElfFlottenkarte;
            else if (pEcKarteText == PräsentcardText) return ZVTCardTyp.Präsentcard;
            else if (pEcKarteText == AgipFlottenkarteText) return ZVTCardTyp.AgipFlottenkarte;
            else if (pEcKarteText == HornbachGutscheinkarteText) return ZVTCardTyp.HornbachGutscheinkarte;
            else if (pEcKarteText == TotalFlottenkarteText) return ZVTCardTyp.TotalFlottenkarte;
            else if (pEcKarteText == AVIAText) return ZVTCardTyp.AVIA;
            else if (pEcKarteText == BFTText) return ZVTCardTyp.BFT;
            else if (pEcKarteText == RoutexFlottenkarteText) return ZVTCardTyp.RoutexFlottenkarte;
            else if (pEcKarteText == PANDieselFlottenkarteText) return ZVTCardTyp.PANDieselFlottenkarte;
            else if (pEcKarteText == BayWaText) return ZVTCardTyp.BayWa;
            else if (pEcKarteText == GAZcardRoadrunnerCardText) return ZVTCardTyp.GAZcardRoadrunnerCard;
            else if (pEcKarteText == GoCardsText) return ZVTCardTyp.GoCards;
            else if (pEcKarteText == XNetCardText) return ZVTCardTyp.XNetCard;
            else if (pEcKarteText == PaysafeCardPaysafeCardText) return ZVTCardTyp.PaysafeCardPaysafeCard;
            else if (pEcKarteText == PaysafeCardRedText) return ZVTCardTyp.PaysafeCardRed;
            else if (pEcKarteText == Tele2Text) return ZVTCardTyp.Tele2;
            else if (pEcKarteText == SunriseText) return ZVTCardTyp.Sunrise;
            else if (pEcKarteText == SorenaZEDText) return ZVTCardTyp.SorenaZED;
            else if (pEcKarteText == QuamnowcardText) return ZVTCardTyp.Quamnowcard;
            else if (pEcKarteText == MoxUniversalText) return ZVTCardTyp.MoxUniversal;
            else if (pEcKarteText == MoxCallingCardText) return ZVTCardTyp.MoxCallingCard;
            else if (pEcKarteText == LoopCardText) return ZVTCardTyp.LoopCard;
            else if (pEcKarteText == GoBananasText) return ZVTCardTyp.GoBananas;
            else if (pEcKarteText == FreeEasycardText) return ZVTCardTyp.FreeEasycard;
            else if (pEcKarteText == CallyaCardText) return ZVTCardTyp.CallyaCard;
            else if (pEcKarteText == VCSDAFAText) return ZVTCardTyp.VCSDAFA;
            else if (pEcKarteText == CaravaningCardText) return ZVTCardTyp.CaravaningCard;
            else if (pEcKarteText == AirPlusCargoText) return ZVTCardTyp.AirPlusCargo;
            else if (pEcKarteText == HEMcardText) return ZVTCardTyp.HEMcard;
            else if (pEcKarteText == DankortText) return ZVTCardTyp.Dankort;
            else if (pEcKarteText == VISADankortText) return ZVTCardTyp.VISADankort;
            else if (pEcKarteText == CUPcardText) return ZVTCardTyp.CUPcard;
            else if (pEcKarteText == MangocardText) return ZVTCardTyp.Mangocard;
            else if (pEcKarteText == PaybackpaymentcardText) return ZVTCardTyp.Paybackpaymentcard;
            else if (pEcKarteText == LunchCardText) return ZVTCardTyp.LunchCard;
            else if (pEcKarteText == PaybackwoPaymentText) return ZVTCardTyp.PaybackwoPayment;
            else if (pEcKarteText == MicromoneyText) return ZVTCardTyp.Micromoney;
            else if (pEcKarteText == TcardText) return ZVTCardTyp.Tcard;
            else if (pEcKarteText == BlauText) return ZVTCardTyp.Blau;
            else if (pEcKarteText == BILDMobilText) return ZVTCardTyp.BILDMobil;
            else if (pEcKarteText == CongstarText) return ZVTCardTyp.Congstar;
            else if (pEcKarteText == C3BestminutesText) return ZVTCardTyp.C3Bestminutes;
            else if (pEcKarteText == C3BestcardText) return ZVTCardTyp.C3Bestcard;
            else if (pEcKarteText == C3CallingcardText) return ZVTCardTyp.C3Callingcard;
            else if (pEcKarteText == EDEKAMOBILText) return ZVTCardTyp.EDEKAMOBIL;
            else if (pEcKarteText == XTRAPINText) return ZVTCardTyp.XTRAPIN;
            else if (pEcKarteText == KlimacardText) return ZVTCardTyp.Klimacard;
            else if (pEcKarteText == ICPInternationalFlottenkarteText) return ZVTCardTyp.ICPInternationalFlottenkarte;
            else if (pEcKarteText == ICPGutscheinkarteText) return ZVTCardTyp.ICPGutscheinkarte;
            else if (pEcKarteText == ICPBonuskarteText) return ZVTCardTyp.ICPBonuskarte;
            else if (pEcKarteText == AustriaCardText) return ZVTCardTyp.AustriaCard;
            else if (pEcKarteText == ConCardisGeschenkkarteText) return ZVTCardTyp.ConCardisGeschenkkarte;
            else if (pEcKarteText == TeleCashGutscheinkarteText) return ZVTCardTyp.TeleCashGutscheinkarte;
            else if (pEcKarteText == ShellprivatelabelcreditcardsText) return ZVTCardTyp.Shellprivatelabelcreditcards;
            else if (pEcKarteText == ADACText) return ZVTCardTyp.ADAC;
            else if (pEcKarteText == ShellClubsmartText) return ZVTCardTyp.ShellClubsmart;
            else if (pEcKarteText == ShellPrePaidCardText) return ZVTCardTyp.ShellPrePaidCard;
            else if (pEcKarteText == ShellMasterCardText) return ZVTCardTyp.ShellMasterCard;
            else if (pEcKarteText == blauMexZahlkarteText) return ZVTCardTyp.blauMexZahlkarte;
            else if (pEcKarteText == FiatLanciaAlfaServicecardText) return ZVTCardTyp.FiatLanciaAlfaServicecard;
            else if (pEcKarteText == NissanKarteText) return ZVTCardTyp.NissanKarte;
            else if (pEcKarteText == ÖBBVorteilskarteText) return ZVTCardTyp.ÖBBVorteilskarte;
            else if (pEcKarteText == ÖsterreichTicketText) return ZVTCardTyp.ÖsterreichTicket;
            else if (pEcKarteText == ShopinKarteText) return ZVTCardTyp.ShopinKarte;
            else if (pEcKarteText == TlapaKarteText) return ZVTCardTyp.TlapaKarte;
            else if (pEcKarteText == DiscoverCardText) return ZVTCardTyp.DiscoverCard;
            else if (pEcKarteText == ffKartefreiflottKarteText) return ZVTCardTyp.ffKartefreiflottKarte;
            else if (pEcKarteText == SyrconText) return ZVTCardTyp.Syrcon;
            else if (pEcKarteText == CitybikeCardText) return ZVTCardTyp.CitybikeCard;
            else if (pEcKarteText == FrageStellenText1) return ZVTCardTyp.FrageStellen1;
            else if (pEcKarteText == FrageStellenText2) return ZVTCardTyp.FrageStellen2;
            else if (pEcKarteText == IKEAFAMILYBezahlkarteText) return ZVTCardTyp.IKEAFAMILYBezahlkarte;
            else if (pEcKarteText == IkanoShoppingcardText) return ZVTCardTyp.IkanoShoppingcard;
            else if (pEcKarteText == IntercardGutscheinkarteText) return ZVTCardTyp.IntercardGutscheinkarte;
            else if (pEcKarteText == IntercardKundenkarteText) return ZVTCardTyp.IntercardKundenkarte;
            else if (pEcKarteText == MMGutscheinkarteText) return ZVTCardTyp.MMGutscheinkarte;
            else if (pEcKarteText == MontradacardText) return ZVTCardTyp.Montradacard;
            else if (pEcKarteText == CPCustomerCardText) return ZVTCardTyp.CPCustomerCard;
            else if (pEcKarteText == AmexMembershipRewardText) return ZVTCardTyp.AmexMembershipReward;
            else if (pEcKarteText == FONICText) return ZVTCardTyp.FONIC;
            else if (pEcKarteText == OTELODEText) return ZVTCardTyp.OTELODE;
            else if (pEcKarteText == SIMYOText) return ZVTCardTyp.SIMYO;
            else if (pEcKarteText == SchleckerSmobilText) return ZVTCardTyp.SchleckerSmobil;
            else if (pEcKarteText == SchleckerZusatzprodukteText) return ZVTCardTyp.SchleckerZusatzprodukte;
            else if (pEcKarteText == CHRISTGutscheinkarteText) return ZVTCardTyp.CHRISTGutscheinkarte;
            else if (pEcKarteText == IQCardText) return ZVTCardTyp.IQCard;
            else if (pEcKarteText == AVSGutscheinkartePontosText) return ZVTCardTyp.AVSGutscheinkartePontos;
            else if (pEcKarteText == NovofleetCardText) return ZVTCardTyp.NovofleetCard;
            else if (pEcKarteText == FrageStellenText3) return ZVTCardTyp.FrageStellen3;

            else return ZVTCardTyp.Undefinert;
        }

        /// <summary>
        /// Maps a ZVTCardTyp member to its display text by returning the paired ...Text field. The
        /// result comes from the field, not from the member's name: ZVTCardTyp.LunchCheckCard
        /// yields "Lunch-Check Card", where ToString would give "LunchCheckCard". Passing the
        /// result to StringToEcKarteName returns the original member, provided no earlier field
        /// there holds the same text.
        /// </summary>
        public static string ECCardTypToName(ZVTCardTyp cardType)
        {
            // C# rejects duplicate case labels, so each member appears at most once here. Unlike
            // the branch order in StringToEcKarteName, case order has no effect on the result. The
            // returned string is the field's current value, so reassigning a field changes what
            // later calls return.
            switch (cardType)
            {
                // Cases are listed in the same sequence as the field declarations. This makes it
                // easier to compare the switch against the field list and the if/else chain when
                // adding or removing a card type.
                case ZVTCardTyp.DouglasCard: return DouglasCardText;
                case ZVTCardTyp.eccardObsolete: return eccardObsoleteText;
                case ZVTCardTyp.MilesMore: return MilesMoreText;
                // ZVTCardTyp.RFU yields "(RFU)" with its parentheses. That exact text is what
                // StringToEcKarteName needs to map back to ZVTCardTyp.RFU.
                case ZVTCardTyp.RFU: return RFUText;
                case ZVTCardTyp.girocard: return girocardText;
                case ZVTCardTyp.Mastercard: return MastercardText;
                case ZVTCardTyp.EAPS: return EAPSText;
                case ZVTCardTyp.AmericanExpress: return AmericanExpressText;
                case ZVTCardTyp.DebitadviceEMVChip: return DebitadviceEMVChipText;
                case ZVTCardTyp.Visa: return VisaText;
                case ZVTCardTyp.VISAelectron: return VISAelectronText;
                case ZVTCardTyp.Diners: return DinersText;
                case ZVTCardTyp.VPAY: return VPAYText;
                case ZVTCardTyp.JCB: return JCBText;
                case ZVTCardTyp.REKA: return REKAText;
                case ZVTCardTyp.EssoFlottenkarten: return EssoFlottenkartenText;
                case ZVTCardTyp.HappinessCards: return HappinessCardsText;
                case ZVTCardTyp.DKVSVG: return DKVSVGText;
                case ZVTCardTyp.transactGeschenkkarte: return transactGeschenkkarteText;
                case ZVTCardTyp.ShellFlottenkarte: return ShellFlottenkarteText;
                case ZVTCardTyp.Payeasy: return PayeasyText;
                case ZVTCardTyp.DEA: return DEAText;
                case ZVTCardTyp.bonacardPOINTS: return bonacardPOINTSText;
                case ZVTCardTyp.Leaseplan: return LeaseplanText;
                case ZVTCardTyp.boncardPAY: return boncardPAYText;
                // Returns "OK", so here the text and the member name coincide. That does not hold
                // for every entry; see the LunchCheckCard and PaysafeCardPaysafeCard cases.
                case ZVTCardTyp.OK: return OKText;
                case ZVTCardTyp.Klarmobil: return KlarmobilText;
                case ZVTCardTyp.UTA: return UTAText;
                case ZVTCardTyp.MobileWorld: return MobileWorldText;
                case ZVTCardTyp.Geldkarte: return GeldkarteText;
                case ZVTCardTyp.Ukash: return UkashText;
                case ZVTCardTyp.Hessol: return HessolText;
                case ZVTCardTyp.Wallie: return WallieText;
                case ZVTCardTyp.Lomo: return LomoText;
                case ZVTCardTyp.MyOne: return MyOneText;
                case ZVTCardTyp.Woehrl: return WoehrlText;
                case ZVTCardTyp.GutscheinkarteDOUGLASGruppe: return GutscheinkarteDOUGLASGruppeText;
                case ZVTCardTyp.Breuninger: return BreuningerText;
                case ZVTCardTyp.ABOCard: return ABOCardText;
                case ZVTCardTyp.BSW: return BSWText;
                case ZVTCardTyp.BonusCard: return BonusCardText;
                case ZVTCardTyp.ComfortCard: return ComfortCardText;
                case ZVTCardTyp.CCCCommitCard: return CCCCommitCardText;
                case ZVTCardTyp.YESSS: return YESSSText;
                case ZVTCardTyp.DataStandardsDAS: return DataStandardsDASText;
                case ZVTCardTyp.Maestro: return MaestroText;
                // Worked round trip: ZVTCardTyp.GiftCard returns "GiftCard".
                // StringToEcKarteName("GiftCard") then returns ZVTCardTyp.GiftCard again, because
                // no earlier branch there holds that text.
                case ZVTCardTyp.GiftCard: return GiftCardText;
                case ZVTCardTyp.Easycards: return EasycardsText;
                case ZVTCardTyp.JelmoliCard: return JelmoliCardText;
                case ZVTCardTyp.CitiShopping: return CitiShoppingText;
                case ZVTCardTyp.JGeschenkkarte: return JGeschenkkarteText;
                case ZVTCardTyp.EuroRealTeleCash: return EuroRealTeleCashText;
                case ZVTCardTyp.Jubin: return JubinText;
                case ZVTCardTyp.Hertie: return HertieText;
                case ZVTCardTyp.ManorCard: return ManorCardText;
                case ZVTCardTyp.Goertz: return GoertzText;
                case ZVTCardTyp.PowerCard: return PowerCardText;
                case ZVTCardTyp.Lafayette: return LafayetteText;
                case ZVTCardTyp.Supercardplus: return SupercardplusText;
                case ZVTCardTyp.Heinemann: return HeinemannText;
                case ZVTCardTyp.SwissBonusCard: return SwissBonusCardText;
                case ZVTCardTyp.HarleyDavidson: return HarleyDavidsonText;
                case ZVTCardTyp.SwissCadeau: return SwissCadeauText;
                case ZVTCardTyp.ShoppingPlus: return ShoppingPlusText;
                case ZVTCardTyp.Tetora: return TetoraText;
                case ZVTCardTyp.FamilyDentCard: return FamilyDentCardText;
                case ZVTCardTyp.WIRcard: return WIRcardText;
                case ZVTCardTyp.KarstadtClub: return KarstadtClubText;
                case ZVTCardTyp.PostcardPostfinanceCard: return PostcardPostfinanceCardText;
                case ZVTCardTyp.HagebauPartnerCard: return HagebauPartnerCardText;
                case ZVTCardTyp.Lebara: return LebaraText;
                case ZVTCardTyp.Lycamobile: return LycamobileText;
                case ZVTCardTyp.GTMobile: return GTMobileText;
                case ZVTCardTyp.HP: return HPText;
                case ZVTCardTyp.epayGutscheinkarte: return epayGutscheinkarteText;
                case ZVTCardTyp.IKEAFamilyPlus: return IKEAFamilyPlusText;
                case ZVTCardTyp.KarstadtBonusCard: return KarstadtBonusCardText;
                case ZVTCardTyp.KochCardPlus: return KochCardPlusText;
                case ZVTCardTyp.Yapital: return YapitalText;
                case ZVTCardTyp.XTRACard: return XTRACardText;
                case ZVTCardTyp.PayAtMatch: return PayAtMatchText;
                case ZVTCardTyp.Optimus: return OptimusText;
                // The text differs from the member name by a hyphen and a space. Texts built with
                // ToString instead of this method would be strings StringToEcKarteName does not
                // recognize.
                case ZVTCardTyp.LunchCheckCard: return LunchCheckCardText;
                case ZVTCardTyp.VWClub: return VWClubText;
                case ZVTCardTyp.TankstellenNetzDeutschland: return TankstellenNetzDeutschlandText;
                case ZVTCardTyp.Scandlines: return ScandlinesText;
                case ZVTCardTyp.BancontactMisterCash: return BancontactMisterCashText;
                // These three cases follow declaration order, while StringToEcKarteName tests the
                // bonus-capture field first. Order has no effect on the switch result, and none on
                // the chain result while the three texts stay distinct.
                case ZVTCardTyp.CastCustomerCardPaymentfunction: return CastCustomerCardPaymentfunctionText;
                case ZVTCardTyp.PAYBACKPAY: return PAYBACKPAYText;
                case ZVTCardTyp.CastCustomerCardBonuscapture: return CastCustomerCardBonuscaptureText;
                case ZVTCardTyp.ValueMaster: return ValueMasterText;
                case ZVTCardTyp.ECMcard: return ECMcardText;
                case ZVTCardTyp.OrlenFlottenkarte: return OrlenFlottenkarteText;
                case ZVTCardTyp.SolitairCard: return SolitairCardText;
                case ZVTCardTyp.OrlenStarCard: return OrlenStarCardText;
                case ZVTCardTyp.Blauworld: return BlauworldText;
                case ZVTCardTyp.ALIPAY: return ALIPAYText;
                case ZVTCardTyp.REAGutscheinundBonuskarte: return REAGutscheinundBonuskarteText;
                case ZVTCardTyp.Roth: return RothText;
                case ZVTCardTyp.RothTP: return RothTPText;
                case ZVTCardTyp.EuroWAG: return EuroWAGText;
                case ZVTCardTyp.Porschecard: return PorschecardText;
                // Returns a text containing non-ASCII letters. Callers that store or transmit it
                // must keep the same encoding and normalization for StringToEcKarteName to match
                // it again.
                case ZVTCardTyp.ARBÖcard: return ARBÖcardText;
                case ZVTCardTyp.ÖAMTCcard: return ÖAMTCcardText;
                case ZVTCardTyp.NettoApp: return NettoAppText;
                case ZVTCardTyp.GroupCard: return GroupCardText;
                case ZVTCardTyp.ALIPAYPOSModel2: return ALIPAYPOSModel2Text;
                case ZVTCardTyp.ChequeDejeunerUPSlovensko: return ChequeDejeunerUPSlovenskoText;
                case ZVTCardTyp.CallioGastro: return CallioGastroText;
                case ZVTCardTyp.DOXX: return DOXXText;
                case ZVTCardTyp.InstantPayment: return InstantPaymentText;
                case ZVTCardTyp.AVIAPrePaidKarte: return AVIAPrePaidKarteText;
                case ZVTCardTyp.AirPlus: return AirPlusText;
                case ZVTCardTyp.HornbachProfi: return HornbachProfiText;
                case ZVTCardTyp.HornbachProjektwelt: return HornbachProjektweltText;
                case ZVTCardTyp.WeatFlottenkarte: return WeatFlottenkarteText;
                case ZVTCardTyp.GDBFlottenkarte: return GDBFlottenkarteText;
                case ZVTCardTyp.DKVblueFlottenkarte: return DKVblueFlottenkarteText;
                case ZVTCardTyp.ConoccoJetFlottenkarte: return ConoccoJetFlottenkarteText;
                case ZVTCardTyp.Gulfcard: return GulfcardText;
                case ZVTCardTyp.EurotraficFlottenkarte: return EurotraficFlottenkarteText;
                case ZVTCardTyp.WestfalenFlottenkarte: return WestfalenFlottenkarteText;
                case ZVTCardTyp.ElfFlottenkarte: return ElfFlottenkarteText;
                case ZVTCardTyp.Präsentcard: return PräsentcardText;
                case ZVTCardTyp.AgipFlottenkarte: return AgipFlottenkarteText;
                case ZVTCardTyp.HornbachGutscheinkarte: return HornbachGutscheinkarteText;
                case ZVTCardTyp.TotalFlottenkarte: return TotalFlottenkarteText;
                case ZVTCardTyp.AVIA: return AVIAText;
                case ZVTCardTyp.BFT: return BFTText;
                case ZVTCardTyp.RoutexFlottenkarte: return RoutexFlottenkarteText;
                case ZVTCardTyp.PANDieselFlottenkarte: return PANDieselFlottenkarteText;
                case ZVTCardTyp.BayWa: return BayWaText;
                case ZVTCardTyp.GAZcardRoadrunnerCard: return GAZcardRoadrunnerCardText;
                case ZVTCardTyp.GoCards: return GoCardsText;
                case ZVTCardTyp.XNetCard: return XNetCardText;
                // Returns the stored value of PaysafeCardPaysafeCardText, whose wording differs
                // from the member name. Only that stored wording maps back to this member.
                case ZVTCardTyp.PaysafeCardPaysafeCard: return PaysafeCardPaysafeCardText;
                case ZVTCardTyp.PaysafeCardRed: return PaysafeCardRedText;
                case ZVTCardTyp.Tele2: return Tele2Text;
                case ZVTCardTyp.Sunrise: return SunriseText;
                case ZVTCardTyp.SorenaZED: return SorenaZEDText;
                case ZVTCardTyp.Quamnowcard: return QuamnowcardText;
                case ZVTCardTyp.MoxUniversal: return MoxUniversalText;
                case ZVTCardTyp.MoxCallingCard: return MoxCallingCardText;
                case ZVTCardTyp.LoopCard: return LoopCardText;
                case ZVTCardTyp.GoBananas: return GoBananasText;
                case ZVTCardTyp.FreeEasycard: return FreeEasycardText;
                case ZVTCardTyp.CallyaCard: return CallyaCardText;
                case ZVTCardTyp.VCSDAFA: return VCSDAFAText;
                case ZVTCardTyp.CaravaningCard: return CaravaningCardText;
                case ZVTCardTyp.AirPlusCargo: return AirPlusCargoText;
                case ZVTCardTyp.HEMcard: return HEMcardText;
                case ZVTCardTyp.Dankort: return DankortText;
                case ZVTCardTyp.VISADankort: return VISADankortText;
                case ZVTCardTyp.CUPcard: return CUPcardText;
                case ZVTCardTyp.Mangocard: return MangocardText;
                case ZVTCardTyp.Paybackpaymentcard: return PaybackpaymentcardText;
                case ZVTCardTyp.LunchCard: return LunchCardText;
                case ZVTCardTyp.PaybackwoPayment: return PaybackwoPaymentText;
                case ZVTCardTyp.Micromoney: return MicromoneyText;
                case ZVTCardTyp.Tcard: return TcardText;
                case ZVTCardTyp.Blau: return BlauText;
                case ZVTCardTyp.BILDMobil: return BILDMobilText;
                case ZVTCardTyp.Congstar: return CongstarText;
                case ZVTCardTyp.C3Bestminutes: return C3BestminutesText;
                case ZVTCardTyp.C3Bestcard: return C3BestcardText;
                case ZVTCardTyp.C3Callingcard: return C3CallingcardText;
                case ZVTCardTyp.EDEKAMOBIL: return EDEKAMOBILText;
                case ZVTCardTyp.XTRAPIN: return XTRAPINText;
                case ZVTCardTyp.Klimacard: return KlimacardText;
                case ZVTCardTyp.ICPInternationalFlottenkarte: return ICPInternationalFlottenkarteText;
                case ZVTCardTyp.ICPGutscheinkarte: return ICPGutscheinkarteText;
                case ZVTCardTyp.ICPBonuskarte: return ICPBonuskarteText;
                case ZVTCardTyp.AustriaCard: return AustriaCardText;
                case ZVTCardTyp.ConCardisGeschenkkarte: return ConCardisGeschenkkarteText;
                case ZVTCardTyp.TeleCashGutscheinkarte: return TeleCashGutscheinkarteText;
                case ZVTCardTyp.Shellprivatelabelcreditcards: return ShellprivatelabelcreditcardsText;
                case ZVTCardTyp.ADAC: return ADACText;
                case ZVTCardTyp.ShellClubsmart: return ShellClubsmartText;
                case ZVTCardTyp.ShellPrePaidCard: return ShellPrePaidCardText;
                case ZVTCardTyp.ShellMasterCard: return ShellMasterCardText;
                case ZVTCardTyp.blauMexZahlkarte: return blauMexZahlkarteText;
                case ZVTCardTyp.FiatLanciaAlfaServicecard: return FiatLanciaAlfaServicecardText;
                case ZVTCardTyp.NissanKarte: return NissanKarteText;
                case ZVTCardTyp.ÖBBVorteilskarte: return ÖBBVorteilskarteText;
                case ZVTCardTyp.ÖsterreichTicket: return ÖsterreichTicketText;
                case ZVTCardTyp.ShopinKarte: return ShopinKarteText;
                case ZVTCardTyp.TlapaKarte: return TlapaKarteText;
                case ZVTCardTyp.DiscoverCard: return DiscoverCardText;
                case ZVTCardTyp.ffKartefreiflottKarte: return ffKartefreiflottKarteText;
                case ZVTCardTyp.Syrcon: return SyrconText;
                case ZVTCardTyp.CitybikeCard: return CitybikeCardText;
                // The FrageStellen members map to their own fields like any other entry. Whatever
                // those fields currently hold is returned unchanged; the Undefiniert text is never
                // substituted here.
                case ZVTCardTyp.FrageStellen1: return FrageStellenText1;
                case ZVTCardTyp.FrageStellen2: return FrageStellenText2;
                case ZVTCardTyp.IKEAFAMILYBezahlkarte: return IKEAFAMILYBezahlkarteText;
                case ZVTCardTyp.IkanoShoppingcard: return IkanoShoppingcardText;
                case ZVTCardTyp.IntercardGutscheinkarte: return IntercardGutscheinkarteText;
                case ZVTCardTyp.IntercardKundenkarte: return IntercardKundenkarteText;
                case ZVTCardTyp.MMGutscheinkarte: return MMGutscheinkarteText;
                case ZVTCardTyp.Montradacard: return MontradacardText;
                case ZVTCardTyp.CPCustomerCard: return CPCustomerCardText;
                case ZVTCardTyp.AmexMembershipReward: return AmexMembershipRewardText;
                case ZVTCardTyp.FONIC: return FONICText;
                case ZVTCardTyp.OTELODE: return OTELODEText;
                case ZVTCardTyp.SIMYO: return SIMYOText;
                case ZVTCardTyp.SchleckerSmobil: return SchleckerSmobilText;
                case ZVTCardTyp.SchleckerZusatzprodukte: return SchleckerZusatzprodukteText;
                case ZVTCardTyp.CHRISTGutscheinkarte: return CHRISTGutscheinkarteText;
                case ZVTCardTyp.IQCard: return IQCardText;
                case ZVTCardTyp.AVSGutscheinkartePontos: return AVSGutscheinkartePontosText;
                case ZVTCardTyp.NovofleetCard: return NovofleetCardText;
                // Like each case above, this returns the field as it stands at call time. If
                // FrageStellenText3 has been reassigned, the new value is returned, and it is also
                // what StringToEcKarteName then compares.
                case ZVTCardTyp.FrageStellen3: return FrageStellenText3;
                // Covers ZVTCardTyp.Undefinert and any other value with no case, such as an
                // integer cast to ZVTCardTyp that names none of the listed members. For such input
                // the method returns the Undefiniert text instead of throwing. StringToEcKarteName
                // maps that text back to ZVTCardTyp.Undefinert.
                default: return Undefiniert;
            }
        }
    }
}
