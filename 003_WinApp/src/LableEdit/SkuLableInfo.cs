/*
 * Carries one SKU's label values as plain mutable properties: code, name, barcode, price, amount
 * and weight as strings, plus a PriceUnit. Nothing parses or validates the values. Nothing keeps
 * Price and UnitPrice, Amount and UnitAmount, or Weight and UnitWeight consistent with one
 * another; each holds exactly what was last assigned.
 */
using WinApp.Common;

namespace WinApp.LableEdit;

public class SkuLableInfo
{
    /// <summary>
    /// None of the string fields has an initialiser, so each reads null until set.
    /// </summary>
    private string _amount;
    private string _barcode;
    private string _price;
    private PriceUnit _priceUnit;
    private string _skuCode;
    private string _skuName;
    private string _unitAmount;
    private string _unitPrice;
    private string _unitWeight;
    private string _weight;

    public string SkuCode
    {
        get => _skuCode;
        set => _skuCode = value;
    }

    public string SkuName
    {
        get => _skuName;
        set => _skuName = value;
    }

    public string Barcode
    {
        get => _barcode;
        set => _barcode = value;
    }
  

    public PriceUnit PriceUnit
    {
        get => _priceUnit;
        set => _priceUnit = value;
    }

    public string Price
    {
        get => _price;
        set => _price = value;
    }

    public string UnitPrice
    {
        get => _unitPrice;
        set => _unitPrice = value;
    }

    public string Amount
    {
        get => _amount;
        set => _amount = value;
    }

    public string UnitAmount
    {
        get => _unitAmount;
        set => _unitAmount = value;
    }

    public string Weight
    {
        get => _weight;
        set => _weight = value;
    }

    public string UnitWeight
    {
        get => _unitWeight;
        set => _unitWeight = value;
    }
}
