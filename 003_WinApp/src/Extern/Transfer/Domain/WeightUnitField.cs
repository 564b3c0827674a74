/*
 * Holds one string for each pricing unit: count, kilogram, 500 grams, 100 grams and 1 gram.
 */
using System.ComponentModel;

namespace WinApp.Extern.Transfer.Domain;

public class WeightUnitField
{
    [Description("计数")]
    public string? PCS { get; set; }

    [Description("千克")]
    public string? KG { get; set; }

    [Description("500克")]
    public string? G500 { get; set; }

    [Description("100克")]
    public string? G100 { get; set; }

    [Description("1克")]
    public string? G { get; set; }
}
