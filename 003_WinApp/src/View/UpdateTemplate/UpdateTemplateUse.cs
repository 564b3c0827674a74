namespace WinApp.View.UpdateTemplate;

/// <summary>
/// 模板分类
/// </summary>
public class CategoriesItem
{
    /// <summary>
    /// 模板分类id
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// 模板分类名称
    /// </summary>
    public string Name { get; set; }
}

/// <summary>
/// One selectable template entry; CategoryId links it to a CategoriesItem. IsSelected starts false
/// and is only UI state, not part of the template data.
/// </summary>
public class ConfigsItem
{
    /// <summary>
    /// 普通表id
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// 普通表名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 普通表分类id
    /// </summary>
    public string CategoryId { get; set; }

    /// <summary>
    /// 普通表分类名称
    /// </summary>
    public string CategoryName { get; set; }

    /// <summary>
    /// 普通表配置项
    /// </summary>
    public string Content { get; set; }

    /// <summary>
    /// 是否选中
    /// </summary>
    public bool IsSelected { get; set; } = false;
}
