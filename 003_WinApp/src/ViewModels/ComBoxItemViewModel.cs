/*
 * Pairs an ID string with a name; being a struct, each assignment copies both.
 */
namespace WinApp.ViewModels;

public struct ComBoxItemViewModel
{
    public string ID { get; set; }
    public string Name { get; set; }
}
