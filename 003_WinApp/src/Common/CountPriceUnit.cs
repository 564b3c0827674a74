/*
 * Units for count-priced goods; Default is 0, and the three named units follow.
 */
namespace WinApp.Common;

public enum CountPriceUnit
{
    Default = 0,
    Ge = 1,
    Fen = 2,
    Jian = 3,
}
