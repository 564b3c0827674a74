/*
 * Lets the user pick a database configuration template. Categories and their configs come either
 * from saved settings or from an HTTP request and fill the category list; choosing a category then
 * filters the configs shown. Apply saves the chosen config together with the loaded data, decrypts
 * its content into the database setting and records the template name. templateData and configList
 * keep the last loaded data, so InitDatabaseTemplates must run before a category change can list
 * anything.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using Serilog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using WinApp.Class;
using WinApp.Common;
using WinApp.Common.Extensions;
using WinApp.Common.Tools;
using WinApp.View.UpdateTemplate;

namespace WinApp.ViewModels
{
    [Export]
    public partial class ShowUpdateTemplateViewModel : ObservableObject
    {
        /// <summary>
        /// 模板列表
        /// </summary>
        [ObservableProperty]
        ObservableCollection<ConfigsItem> templateItems = new();

        /// <summary>
        /// 配置列表
        /// </summary>
        [ObservableProperty]
        ObservableCollection<ComBoxItemViewModel> databaseTemplates = new();

        /// <summary>
        /// 已选模板
        /// </summary>
        [ObservableProperty]
        string selectedTemplate;

        Data templateData = new();
        List<ConfigsItem> configList = new();

        [RelayCommand]
        private void Loaded()
        {
            // Loading reads only the saved settings and makes no request; without saved data the
            // lists stay empty.
            var t = Settings.Instance.TemplateSetting.TemplateData;
            if(t != null)
            {
                InitDatabaseTemplates(t);
            }
        }

        internal async Task LoadTemplatesAsync()
        {
            try
            {
                // Cleared first so that a failed or rejected request leaves no stale categories on
                // screen.
                DatabaseTemplates.Clear();
                string url = Settings.Instance.ApiBaseUrl + UrlStrings.GetAllConfig;
                var str = await HttpUtils.HttpGet(url, null, null, 10);
                var data = JsonConvert.DeserializeObject<TemplateData>(str);
                // Only a response with code 200 and a non-null payload is used; anything else
                // keeps the cleared list.
                if (data is { Code: 200, Data: not null })
                {
                    InitDatabaseTemplates(data.Data);
                }
            }
            catch (Exception ex)
            {
                // Network and JSON errors end here and are only logged.
                Log.Error("Request:" + ex.Message);
            }
        }

        /// <summary>
        /// 确定
        /// </summary>
        internal void Apply()
        {
            try
            {
                // Only the first selected config is applied.
                var item = TemplateItems.FirstOrDefault(x => x.IsSelected);
                if (item != null)
                {
                    // The template setting is replaced before decryption, so if decryption or
                    // parsing fails, the new template is kept but DatabaseSetting is not changed.
                    Settings.Instance.TemplateSetting = new TemplateSetting
                    {
                        TemplateData = templateData,
                        ConfigsItem = item

                    };
                    var content = Utils.AesDecrypt(item.Content);
                    Settings.Instance.DatabaseSetting = JsonConvert.DeserializeObject<Extern.Transfer.Domain.DatabaseSetting>(content);
                    Settings.Instance.CurrentTemplate = ViewModelLocator.SettingViewModel.CurrentTemplate = item.Name;
                }
            }
            catch (Exception ex)
            {
                Log.Error("系统异常：" + ex.Message);
            }
        }

        private void InitDatabaseTemplates(Data? data)
        {
            // Data missing either categories or configs is ignored, and the previous lists and
            // fields stay as they were.
            if (data is { Categories: not null, Configs: not null })
            {
                templateData = data;
                configList = data.Configs!;
                DatabaseTemplates = new ObservableCollection<ComBoxItemViewModel>(data.Categories.Select(x => new ComBoxItemViewModel() { ID = x.Id, Name = x.Name }));
                if (data.Categories != null && data.Categories.Count > 0)
                {
                    // The saved config's category is preferred, and the first category is the
                    // fallback.
                    var category = Settings.Instance.TemplateSetting.ConfigsItem?.CategoryId ?? data.Categories[0].Id;
                    // Assigning an unchanged value raises no change notification, so the hook is
                    // called directly to rebuild the list from the new configList; e.g. a saved
                    // category already selected is called here.
                    if (SelectedTemplate == category)
                        OnSelectedTemplateChanged(category);
                    else
                        SelectedTemplate = category;
                }
            }

        }

        partial void OnSelectedTemplateChanged(string value)
        {
            TemplateItems.Clear();
            // A new collection replaces the property, so views bound to the old one are notified
            // through the property change.
            TemplateItems = new ObservableCollection<ConfigsItem>(configList.Where(x => x.CategoryId == value));
            // All flags are cleared so that selection left on shared config objects is not shown.
            TemplateItems.ForEach(x=>x.IsSelected = false);
            // The saved config is marked again, matched by Id, only when it belongs to the shown
            // category.
            if (Settings.Instance.TemplateSetting.ConfigsItem != null && Settings.Instance.TemplateSetting.ConfigsItem.CategoryId == value)
            {
                var selected = TemplateItems.FirstOrDefault(x => x.CategoryId == value && x.Id == Settings.Instance.TemplateSetting.ConfigsItem.Id);
                if (selected != null)
                    selected.IsSelected = true;
            }
        }
    }
    public class TemplateSetting
    {
        private View.UpdateTemplate.ConfigsItem? configsItem;
        private View.UpdateTemplate.Data templateData;

        public View.UpdateTemplate.ConfigsItem? ConfigsItem { get => configsItem; set => configsItem = value; }
        public Data TemplateData { get => templateData; set => templateData = value; }

        public static TemplateSetting LoadJson(string json)
        {
            try
            {
                if (!string.IsNullOrEmpty(json))
                    return JsonConvert.DeserializeObject<TemplateSetting>(json);
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.StackTrace + "TemplateSetting:" + ex.Message);
            }

            // Empty or unparsable JSON gives a fresh instance with no config.
            return new TemplateSetting();
        }

        /// <summary>
        /// Declared with new, so only calls through a TemplateSetting reference return JSON; calls
        /// through object use the default.
        /// </summary>
        public new string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
