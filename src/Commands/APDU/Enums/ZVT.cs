/*
 * Defines the byte and integer codes used to build and read payment-terminal commands and replies.
 * These cover the instruction and class byte of each command, configuration bytes, and payment,
 * card, receipt, diagnosis and terminal codes, plus a response control field and two
 * receipt-holding interfaces. The enums hold only constants. ZVTInstr and ZVTClasses use the same
 * seventeen member names, so one name looks up a value in each. Several enums give one value to
 * more than one name, and for such a value ToString or Enum.GetName returns one of those names
 * without specifying which.
 */
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Text;
using System.Timers;
using log4net;
using log4net.Repository.Hierarchy;
using log4net.Util;

namespace ZVT.Commands.APDU.Enums
{
using ZVT;

#nullable enable
/// <summary>
/// Values are listed out of numeric order; in hex, Reversal and Refund are 0x30 and 0x31, Abort is
/// 0xB0 and DisplayText is 0xE0. Because the enum is byte-backed, a cast to byte never loses bits.
/// </summary>
public enum ZVTInstr : byte
    {
      Registration = 0,
      Authorization = 1,
      Reversal = 48,
      Refund = 49,
      Diagnosis = 112,
      RepeatReceipt = 32,
      EndOfDay = 80,
      Logoff = 2,
      Abort = 176,
      DisplayText = 224,
      DisplayImage = 25,
      PrintSystemConfig = 17,
      PrintEMVConfig = 18,
      TurnoverTotals = 16,
      PreAuthorization = 34,
      BookTotal = 36,
      PreAuthorizationReversal = 37
    }

#nullable enable
/// <summary>
/// Fourteen names share 6 and three share 15 (DisplayImage, PrintSystemConfig, PrintEMVConfig). So
/// ZVTClasses.Registration == ZVTClasses.Authorization is true, and a value cast back from 6 cannot
/// show which command it came from.
/// </summary>
public enum ZVTClasses : byte 
{
  Registration = 6,
  Authorization = 6,
  Reversal = 6,
  Refund = 6,
  Diagnosis = 6,
  RepeatReceipt = 6,
  EndOfDay = 6,
  Logoff = 6,
  Abort = 6,
  DisplayText = 6,
  DisplayImage = 15,
  PrintSystemConfig = 15,
  PrintEMVConfig = 15,
  TurnoverTotals = 6,
  PreAuthorization = 6,
  BookTotal = 6,
  PreAuthorizationReversal = 6,
}

#nullable enable
/// <summary>
/// Declared as int although every value fits in a byte, so writing one into a byte buffer needs an
/// explicit (byte) cast. Four names share 0xBE and compare equal.
/// </summary>
public enum ZVTConfigBytes : int
{
  PaymentInputOnTerminalAndPrintByECR = 0xAE,
  PaymentInputOnTerminalAndPrintByECTerminal = 0xA8,
  PrintByECRAndNoInputOnTerminal = 0xBE,
  PrintByECTerminalAndNotInputOnTerminal = 0xB8,
  WorldlineValia = 0xBE,
  CCVIM30 = 0xBE,
  PRINT_BY_POS_ADMIN_BY_TERMINAL = 0x82,
  PRINT_BY_TERMINAL_ADMIN_BY_POS = 0x84,
  PRINT_BY_POS_ALL = 0x86,
  SEND_ONLY_INTERMEDIATE_STATUS = 0x08,
  NOT_INPUT_ON_TERMINAL_PRINT_BY_TERMINAL = 0x30,
  NOT_INPUT_ON_TERMINAL_PRINT_BY_POS = 0xB6,
  NOT_INPUT_ON_TERMINAL_PRINT_BY_POS_WITH_INTERMEDIATE_STATUS_INFORMATION = 0xBE,
}
}

namespace ZVT.ZVTEnums
{
using ZVT;

#nullable enable
/// <summary>
/// Values are not contiguous: 0 to 3, 10, 11, 44 and 99. Casting any other number gives an unnamed
/// value for which Enum.IsDefined returns false.
/// </summary>
public enum ZVTPaymentType 
{
  EuroELVOffline = 0,
  EuroELVOnline = 1,
  girocard = 2,
  GeldKarte = 3,
  TerminalConfigWithoutMoneyCard = 10,
  TerminalConfigWithMoneyCard = 11,
  WorldlineValia = 44,
  Undefiniert = 99,
}

#nullable enable
/// <summary>
/// Codes 1 to 211 run without gaps, then Undefinert jumps to 400, beyond byte range, so this enum
/// keeps the default int type. default(ZVTCardTyp) is 0, which has no name.
/// </summary>
public enum ZVTCardTyp 
{
  DouglasCard = 1,  
  eccardObsolete = 2,
  MilesMore = 3,
  RFU = 4,
  girocard = 5,
  Mastercard = 6,
  EAPS = 7,
  AmericanExpress = 8,
  DebitadviceEMVChip = 9,
  Visa = 10,
  VISAelectron = 11,
  Diners = 12,
  VPAY = 13,
  JCB = 14,
  REKA = 15,
  EssoFlottenkarten = 16,
  HappinessCards = 17,
  DKVSVG = 18,
  transactGeschenkkarte = 19,
  ShellFlottenkarte = 20,
  Payeasy = 21,
  DEA = 22,
  bonacardPOINTS = 23,
  Leaseplan = 24,
  boncardPAY = 25,
  OK = 26,
  Klarmobil = 27,
  UTA = 28,
  MobileWorld = 29,
  Geldkarte = 30,
  Ukash = 31,
  Hessol = 32,
  Wallie = 33,
  Lomo = 34,
  MyOne = 35,
  Woehrl = 36,
  GutscheinkarteDOUGLASGruppe = 37,
  Breuninger = 38,
  ABOCard = 39,
  BSW = 40,
  BonusCard = 41,
  ComfortCard = 42,
  CCCCommitCard = 43,
  YESSS = 44,
  DataStandardsDAS = 45,
  Maestro = 46,
  GiftCard = 47,
  Easycards = 48,
  JelmoliCard = 49,
  CitiShopping = 50,
  JGeschenkkarte = 51,
  EuroRealTeleCash = 52,
  Jubin = 53,
  Hertie = 54,
  ManorCard = 55,
  Goertz = 56,
  PowerCard = 57,
  Lafayette = 58,
  Supercardplus = 59,
  Heinemann = 60,
  SwissBonusCard = 61,
  HarleyDavidson = 62,
  SwissCadeau = 63,
  ShoppingPlus = 64,
  Tetora = 65,
  FamilyDentCard = 66,
  WIRcard = 67,
  KarstadtClub = 68,
  PostcardPostfinanceCard = 69,
  HagebauPartnerCard = 70,
  Lebara = 71,
  Lycamobile = 72,
  GTMobile = 73,
  HP = 74,
  epayGutscheinkarte = 75,
  IKEAFamilyPlus = 76,
  KarstadtBonusCard = 77,
  KochCardPlus = 78,
  Yapital = 79,
  XTRACard = 80,
  PayAtMatch = 81,
  Optimus = 82,
  LunchCheckCard = 83,
  VWClub = 84,
  TankstellenNetzDeutschland = 85,
  Scandlines = 86,
  BancontactMisterCash = 87,
  CastCustomerCardPaymentfunction = 88,
  PAYBACKPAY = 89,
  CastCustomerCardBonuscapture = 90,
  ValueMaster = 91,
  ECMcard = 92,
  OrlenFlottenkarte = 93,
  SolitairCard = 94,
  OrlenStarCard = 95,
  Blauworld = 96,
  ALIPAY = 97,
  REAGutscheinundBonuskarte = 98,
  Roth = 99,
  RothTP = 100,
  EuroWAG = 101,
  Porschecard = 102,
  ARBÖcard = 103,
  ÖAMTCcard = 104,
  NettoApp = 105,
  GroupCard = 106,
  ALIPAYPOSModel2 = 107,
  ChequeDejeunerUPSlovensko = 108,
  CallioGastro = 109,
  DOXX = 110,
  InstantPayment = 111,
  AVIAPrePaidKarte = 112,
  AirPlus = 113,
  HornbachProfi = 114,
  HornbachProjektwelt = 115,
  WeatFlottenkarte = 116,
  GDBFlottenkarte = 117,
  DKVblueFlottenkarte = 118,
  ConoccoJetFlottenkarte = 119,
  Gulfcard = 120,
  EurotraficFlottenkarte = 121,
  WestfalenFlottenkarte = 122,
  ElfFlottenkarte = 123,
  Präsentcard = 124,
  AgipFlottenkarte = 125,
  HornbachGutscheinkarte = 126,
  TotalFlottenkarte = 127,
  AVIA = 128,
  BFT = 129,
  RoutexFlottenkarte = 130,
  PANDieselFlottenkarte = 131,
  BayWa = 132,
  GAZcardRoadrunnerCard = 133,
  GoCards = 134,
  XNetCard = 135,
  PaysafeCardPaysafeCard = 136,
  PaysafeCardRed = 137,
  Tele2 = 138,
  Sunrise = 139,
  SorenaZED = 140,
  Quamnowcard = 141,
  MoxUniversal = 142,
  MoxCallingCard = 143,
  LoopCard = 144,
  GoBananas = 145,
  FreeEasycard = 146,
  CallyaCard = 147,
  VCSDAFA = 148,
  CaravaningCard = 149,
  AirPlusCargo = 150,
  HEMcard = 151,
  Dankort = 152,
  VISADankort = 153,
  CUPcard = 154,
  Mangocard = 155,
  Paybackpaymentcard = 156,
  LunchCard = 157,
  PaybackwoPayment = 158,
  Micromoney = 159,
  Tcard = 160,
  Blau = 161,
  BILDMobil = 162,
  Congstar = 163,
  C3Bestminutes = 164,
  C3Bestcard = 165,
  C3Callingcard = 166,
  EDEKAMOBIL = 167,
  XTRAPIN = 168,
  Klimacard = 169,
  ICPInternationalFlottenkarte = 170,
  ICPGutscheinkarte = 171,
  ICPBonuskarte = 172,
  AustriaCard = 173,
  ConCardisGeschenkkarte = 174,
  TeleCashGutscheinkarte = 175,
  Shellprivatelabelcreditcards = 176,
  ADAC = 177,
  ShellClubsmart = 178,
  ShellPrePaidCard = 179,
  ShellMasterCard = 180,
  blauMexZahlkarte = 181,
  FiatLanciaAlfaServicecard = 182,
  NissanKarte = 183,
  ÖBBVorteilskarte = 184,
  ÖsterreichTicket = 185,
  ShopinKarte = 186,
  TlapaKarte = 187,
  DiscoverCard = 188,
  ffKartefreiflottKarte = 189,
  Syrcon = 190,
  CitybikeCard = 191,
  FrageStellen1 = 192,
  FrageStellen2 = 193,
  IKEAFAMILYBezahlkarte = 194,
  IkanoShoppingcard = 195,
  IntercardGutscheinkarte = 196,
  IntercardKundenkarte = 197,
  MMGutscheinkarte = 198,
  Montradacard = 199,
  CPCustomerCard = 200,
  AmexMembershipReward = 201,
  FONIC = 202,
  OTELODE = 203,
  SIMYO = 204,
  SchleckerSmobil = 205,
  SchleckerZusatzprodukte = 206,
  CHRISTGutscheinkarte = 207,
  IQCard = 208,
  AVSGutscheinkartePontos = 209,
  NovofleetCard = 210,
  FrageStellen3 = 211,
  Undefinert = 400,
}

#nullable enable
/// <summary>
/// This is a separate type from ZVTClasses, so moving a value between the two needs casts through
/// byte.
/// </summary>
public enum ZVTMethodClass : byte 
{
  Registration = 5,
  MainClass = 6,
}

#nullable enable
/// <summary>
/// default(ZVTReceiptType) is 0, which matches none of the three names.
/// </summary>
public enum ZVTReceiptType 
{
  MerchantReceipt = 1,
  CustomerReceipt = 2,
  AdministrationReceipt = 3,
}

#nullable enable
/// <summary>
/// Only 1 to 5 are named; a zero-initialized field of this type holds an unnamed value.
/// </summary>
public enum ZVTDiagnosisType :  byte
{
  LineDiagnosis = 0x01,
  ExtendedDiagnosis = 0x02,
  ConfigurationDiagnosis = 0x03,
  EMVDiagnosis = 0x04,
  EP2Config = 0x05
}

#nullable enable
/// <summary>
/// Three names share 6, so ToString on 6 yields one of them. Values 7 and 8 are unnamed, and any
/// number outside the named values still casts without error.
/// </summary>
public enum ZVTEcTerminal  
{
  Verifone = 0,
  CCV = 1,
  Ingenico = 2,
  PAX = 3,
  CardCompleteWorlineValina = 4,
  WorlinePayoneValina = 5,
  WorlineXenta = 6,
  WorlineXenteo = 6,
  WorlineYomani = 6,
  Unbekannt = 9,
}

#nullable enable
/// <summary>
/// WorlineValia has the same number as ZVTConfigBytes.WorldlineValia, but this enum is byte-backed
/// and that one is int-backed, so comparing them needs a cast.
/// </summary>
public enum ZVTConfigByte : byte 
{
  PaymentInputOnTerminalAndPrintOnEC = 0x8E,
  PaymentInpuutOnTerminal = 0x08,
  PrintByECTerminal = 0x9E,
  DisableConfigFeatures = 0xD8,
  WorlineValia = 0xBE,
}

#nullable enable
/// <summary>
/// NoError is the only name, so default(ZVTErrorCode) equals NoError. Any nonzero code is unnamed
/// and prints as its digits.
/// </summary>
public enum ZVTErrorCode 
{
  NoError = 0,
}

}

namespace ZVT.Commands.APDU.ControlField
{
using ZVT;

#nullable enable
/// <summary>
/// Adds two byte properties to BaseControlField. Both read 0 until assigned, and any byte value is
/// accepted.
/// </summary>
public class ResponseControlField : BaseControlField 
{
  public byte CCRC { get; set; }

  public byte APCR { get; set; }
}
}

namespace ZVT.Interfaces
{
using ZVT;

#nullable enable
/// <summary>
/// Both receipts are nullable, so an implementer may leave either unset. Callers must check for
/// null before appending or reading text.
/// </summary>
internal interface IPrintMethod
{
  StringBuilder? ReceiptCustomer { get; set; }

  StringBuilder? ReceiptMerchant { get; set; }
}

#nullable enable
/// <summary>
/// Declares the same two properties as IPrintMethod. A class implementing both interfaces satisfies
/// them with a single pair of public properties, so both views share one customer and one merchant
/// receipt.
/// </summary>
internal interface IFailedMethod
{
  StringBuilder? ReceiptCustomer { get; set; }

  StringBuilder? ReceiptMerchant { get; set; }
}
}
