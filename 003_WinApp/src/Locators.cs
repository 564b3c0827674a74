/*
 * Exposes views and view models as static properties, so bindings or other code can fetch them
 * without holding a container reference. Each getter runs a fresh lookup on every read, and
 * whether the same instance comes back depends on how the type was registered. Views come from the
 * toolkit's Ioc.Default and view models from ServiceLocator, so both must be configured before any
 * property is read.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using Serilog;
using System.Windows;
using WinApp.Common;
using WinApp.Service;
using WinApp.View;
using WinApp.ViewModels;
using WinApp.WebService;

namespace WinApp
{
    public class ViewLocator
    {
        /// <summary>
        /// Ioc.Default throws if it is not yet configured or StudyAll is not registered, so reading
        /// this during startup, before container setup, fails.
        /// </summary>
        public static StudyAll StudyAll => Ioc.Default.GetRequiredService<StudyAll>();

        public static StudySingle StudySingle => Ioc.Default.GetRequiredService<StudySingle>();
    }
    /// <summary>
    /// Each property resolves through ServiceLocator rather than Ioc.Default, unlike the views
    /// above.
    /// </summary>
    public class ViewModelLocator
    {
        public static ShowUpdateAccountViewModel ShowUpdateAccountViewModel => ServiceLocator.GetRequiredService<ShowUpdateAccountViewModel>();
        public static ShowUpdateTemplateViewModel ShowUpdateTemplateViewModel => ServiceLocator.GetRequiredService<ShowUpdateTemplateViewModel>();
        public static SettingViewModel SettingViewModel => ServiceLocator.GetRequiredService<SettingViewModel>();
        public static SettingBaseExampleViewModel SettingBaseExampleViewModel => ServiceLocator.GetRequiredService<SettingBaseExampleViewModel>();
        /// <summary>
        /// The property is named PosWindowViewModel but resolves the PosWindowViewModel2 type, so
        /// bindings use this name, not the type's.
        /// </summary>
        public static PosWindowViewModel2 PosWindowViewModel => ServiceLocator.GetRequiredService<PosWindowViewModel2>();
        public static StudyProductListViewModel StudyProductListViewModel => ServiceLocator.GetRequiredService<StudyProductListViewModel>();
        public static StudiedProductViewModel StudiedProductViewModel => ServiceLocator.GetRequiredService<StudiedProductViewModel>();
        public static ProductStudyTrimViewModel ProductStudyTrimViewModel => ServiceLocator.GetRequiredService<ProductStudyTrimViewModel>();
        public static UserInfoViewModel UserInfoViewModel => ServiceLocator.GetRequiredService<UserInfoViewModel>();
        public static KeyboardViewmodel KeyboardViewmodel => ServiceLocator.GetRequiredService<KeyboardViewmodel>();
        public static ChangePriceViewModel ChangePriceViewModel => ServiceLocator.GetRequiredService<ChangePriceViewModel>();
        public static StudyWindowViewModel StudyWindowViewModel => ServiceLocator.GetRequiredService<StudyWindowViewModel>();
        public static ScaleMonitorViewModel ScaleMonitorViewModel => ServiceLocator.GetRequiredService<ScaleMonitorViewModel>();
        public static ReportWindowViewModel ReportWindowViewModel => ServiceLocator.GetRequiredService<ReportWindowViewModel>();
        public static DevelopViewModel DevelopViewModel => ServiceLocator.GetRequiredService<DevelopViewModel>();
    }
}
