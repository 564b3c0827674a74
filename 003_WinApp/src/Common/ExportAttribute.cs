namespace WinApp.Common
{
    /// <summary>
    /// 标记由容器注册的类型；App.ConfigureServicesFromAssemblies 按 Type 的生命周期注册，
    /// RegisterType 为空时以类型自身注册
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class ExportAttribute : Attribute
    {
        public DependencyType Type { get; set; } = DependencyType.Singleton;

        public Type RegisterType { get; set; }
    }
}
