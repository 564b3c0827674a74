/*
 * A generic name/value pair; CustomArgument fixes both types to string and adds a separate Key
 * property.
 */
namespace WinApp.Extern.Transfer.Domain;

public class CustomNameValue<T1, T2>
{
    //
    // Summary:
    //     名
    public T1 Name { get; set; }

    //
    // Summary:
    //     值
    public T2 Value { get; set; }

    /// <summary>
    /// Create returns the base type even when called through CustomArgument, so Key cannot be set
    /// this way.
    /// </summary>
    public static CustomNameValue<T1, T2> Create(T1 name, T2 value)
    {
        return new CustomNameValue<T1, T2> { Name = name, Value = value };
    }
}

public class CustomArgument : CustomNameValue<string, string>
{
    //
    // Summary:
    //     参数名/Key
    public string Key { get; set; }
}
