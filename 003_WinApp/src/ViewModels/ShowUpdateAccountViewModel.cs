/*
 * Loads the database connection fields and sync cycle from the shared settings singleton into
 * bindable string properties. SaveSettings writes the host, username and password back into that
 * same DatabaseSetting object. When the frequency text parses as an integer, it also stores the
 * sync cycle and starts a background transfer run. DatabaseType is shown but never written back.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using WinApp.Common;
using WinApp.Extern.Transfer;
using WinApp.Extern.Transfer.Domain;
using WinApp.Extern.Transfer.Enums;

namespace WinApp.ViewModels;

[Export]
public partial class ShowUpdateAccountViewModel : ObservableObject
{
    /// <summary>
    /// Both fields are read again by IninTemplate, which the constructor calls, so these initial
    /// values are immediately refreshed.
    /// </summary>
    private SyncCycle FrequencyType = Class.Settings.Instance.SyncCycle;
    private DatabaseSetting dbsetting = Class.Settings.Instance.DatabaseSetting;

    public ShowUpdateAccountViewModel()
    { 
        this.IninTemplate();//刷新集成
    }
    #region 属性
    /// <summary>
    /// 初始化程序
    /// </summary>
    public void IninTemplate()
    {
        //模板
        FrequencyType = Class.Settings.Instance.SyncCycle;
        dbsetting = Class.Settings.Instance.DatabaseSetting;
        Host = dbsetting.Source.Host;
        Username = dbsetting.Source.Username;
        Password = dbsetting.Source.Password;
        DatabaseType = dbsetting.Source.DbType.ToString();
        // The cycle is exposed as its integer text so it matches the ID strings built in
        // UpdateFrequencyList, letting the combo box select the right item.
        UpdateFrequency = ((int)FrequencyType).ToString();
    }



    // P1: Host
    [ObservableProperty]
    private string host;

    // P2: Username
    [ObservableProperty]
    private string username;

    // P3: Password
    [ObservableProperty]
    private string password;

    // P4: DatabaseType
    [ObservableProperty]
    private string databaseType;

    // P5: UpdateFrequency
    [ObservableProperty]
    private string updateFrequency;


    public IEnumerable<ComBoxItemViewModel> UpdateFrequencyList
    {
        get
        {
            // Builds one item per SyncCycle value, with the integer as ID and the display name as
            // Name; a new sequence is produced on every get.
            return Enum.GetValues<SyncCycle>()
                .Select(item => new ComBoxItemViewModel
                {
                    ID = ((int)item).ToString(),
                    Name = WinApp.Common.Tools.Utils.GetDisplayName<SyncCycle>(item)
                });
        }
    }



    #endregion


    /// <summary>
    /// 刷新对应的数据库
    /// </summary>
    internal void SaveSettings()
    {
        dbsetting.Source.Host = Host;
        dbsetting.Source.Username = Username;
        dbsetting.Source.Password = Password;

        Class.Settings.Instance.DatabaseSetting = dbsetting;
        // If the frequency text is not an integer, the connection fields are still saved but the
        // cycle is unchanged and no transfer starts.
        if (int.TryParse(UpdateFrequency, out int result))
        {
            Class.Settings.Instance.SyncCycle = (SyncCycle)result;
            // The transfer runs on the thread pool without being awaited, so SaveSettings returns
            // before it finishes.
            Task.Run(() => TransferData.Exec(false));

        }
        
    }
}
