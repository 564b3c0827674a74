/*
 * Groups a shop code with its list of SKU models.
 */
using System.Collections.Generic;
using WinApp.Models;

namespace WinApp.ViewModels;

public class ForeveryChangeInfo
{
    public string ShopCode { get; set; }
    /// <summary>
    /// Null until assigned, since nothing here creates the list.
    /// </summary>
    public List<SkuModel> Skus { get; set; }
}
