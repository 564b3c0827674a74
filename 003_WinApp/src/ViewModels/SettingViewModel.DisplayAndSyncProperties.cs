/*
 * Wraps private fields of SettingViewModel in bindable properties that raise PropertyChanging and
 * PropertyChanged through ObservableObject, so a bound view can both read and edit them. Plain
 * properties go through SetProperty, which skips equal values and otherwise raises both events
 * around the assignment. The others use a hand-written setter. It compares with
 * EqualityComparer<T>.Default, raises PropertyChanging, stores the value, passes the new value to
 * a per-setting method such as SetRemType or SetSyncEnable, and only then raises PropertyChanged.
 * Assigning a value equal to the current one raises nothing and calls no method.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using WinApp.Common;
using WinApp.Common.Enums;
using WinApp.Models;

namespace WinApp.ViewModels;

public partial class SettingViewModel : ObservableObject
{
    /// <summary>
    /// Backed by installLog; strings compare by ordinal value, so assigning the same text again
    /// raises no events.
    /// </summary>
    public string CurWeightUnit
    {
        get => installLog;
        set => SetProperty(ref installLog, value);
    }

    /// <summary>
    /// A new item is stored in selectedItem and passed on to SetRemType; the getter returns
    /// selectedItem as stored.
    /// </summary>
    public object? SelectedRem
    {
        get => selectedItem;
        set
        {
            // EqualityComparer<object?>.Default calls Equals on the stored object, so a boxed
            // value equal to the current one, or null replacing null, counts as no change and
            // SetRemType is not called.
            if (!EqualityComparer<object?>.Default.Equals(selectedItem, value))
            {
                // Raised before the assignment, so PropertyChanging handlers still read the old
                // item through the getter; CallerMemberName supplies SelectedRem as the event's
                // property name.
                OnPropertyChanging();
                selectedItem = value;
                // Runs after the field holds the new value and before PropertyChanged, so whatever
                // SetRemType changes is already in place when listeners of SelectedRem react.
                SetRemType(value);
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Dictionary does not override Equals, so SetProperty compares by reference: assigning a new
    /// instance raises events, while editing the current instance in place raises none.
    /// </summary>
    public Dictionary<RemType, string> DicRem
    {
        get => roundingModeLabels;
        set => SetProperty(ref roundingModeLabels, value);
    }

    /// <summary>
    /// Same order as SelectedRem: the value goes into selectedValue first, then to SetNumPointType,
    /// then PropertyChanged fires.
    /// </summary>
    public object? SelectedNumPoint
    {
        get => selectedValue;
        set
        {
            if (!EqualityComparer<object?>.Default.Equals(selectedValue, value))
            {
                OnPropertyChanging();
                selectedValue = value;
                SetNumPointType(value);
                OnPropertyChanged();
            }
        }
    }

    public Dictionary<NumPointType, string> DicNumPoint
    {
        get => decimalPointLabels;
        set => SetProperty(ref decimalPointLabels, value);
    }

    /// <summary>
    /// Stores into lastScannedValue with no follow-up method; a new value only raises the two
    /// change events.
    /// </summary>
    public string ExamplePrice
    {
        get => lastScannedValue;
        set => SetProperty(ref lastScannedValue, value);
    }

    /// <summary>
    /// Going from false to true stores true in isScaleOnline and then calls
    /// SetFixedOutputInKG(true); setting true again does nothing.
    /// </summary>
    public bool IsFixedOutputInKG
    {
        get => isScaleOnline;
        set
        {
            if (!EqualityComparer<bool>.Default.Equals(isScaleOnline, value))
            {
                OnPropertyChanging();
                isScaleOnline = value;
                SetFixedOutputInKG(value);
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Unlike the plain flags that follow, this one calls SetSyncEnable with the new value each
    /// time it actually changes.
    /// </summary>
    public bool IsDatabaseChecked
    {
        get => isSyncRunning;
        set
        {
            if (!EqualityComparer<bool>.Default.Equals(isSyncRunning, value))
            {
                OnPropertyChanging();
                isSyncRunning = value;
                SetSyncEnable(value);
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Enums compare by underlying value, so assigning the current SyncDataType again raises no
    /// events.
    /// </summary>
    public SyncDataType SyncDataType
    {
        get => syncDataType;
        set => SetProperty(ref syncDataType, value);
    }

    /// <summary>
    /// IsLearnDataOpened, IsProductAndIconsOpened and IsNewProductChecked only store their flag and
    /// notify; no method runs when they change.
    /// </summary>
    public bool IsLearnDataOpened
    {
        get => isSyncCompleted;
        set => SetProperty(ref isSyncCompleted, value);
    }

    public bool IsProductAndIconsOpened
    {
        get => isSyncPaused;
        set => SetProperty(ref isSyncPaused, value);
    }

    public bool IsNewProductChecked
    {
        get => isAutoSyncEnabled;
        set => SetProperty(ref isAutoSyncEnabled, value);
    }

    /// <summary>
    /// A changed address is stored in syncStatusText and then passed to SetLearnDataServerIp; the
    /// comparison is case-sensitive, so a change of letter case alone counts as a change.
    /// </summary>
    public string LearnDataServerIPAddress
    {
        get => syncStatusText;
        set
        {
            if (!EqualityComparer<string>.Default.Equals(syncStatusText, value))
            {
                OnPropertyChanging();
                syncStatusText = value;
                SetLearnDataServerIp(value);
                OnPropertyChanged();
            }
        }
    }

    public bool IsShowDeleteButton
    {
        get => isOfflineMode;
        set
        {
            if (!EqualityComparer<bool>.Default.Equals(isOfflineMode, value))
            {
                OnPropertyChanging();
                isOfflineMode = value;
                SetShowDeleteButton(value);
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Going from 0 to 5, for example, stores 5 in pollIntervalSeconds, calls UpdateCanAutoPeel(5),
    /// and only then raises PropertyChanged for PresetPeelTempWeight.
    /// </summary>
    public int PresetPeelTempWeight
    {
        get => pollIntervalSeconds;
        set
        {
            if (!EqualityComparer<int>.Default.Equals(pollIntervalSeconds, value))
            {
                OnPropertyChanging();
                pollIntervalSeconds = value;
                UpdateCanAutoPeel(value);
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// The new int is stored in pollTimeoutSeconds and then passed to ResetKeyboardInput.
    /// </summary>
    public int PresetPeelTempWeightText
    {
        get => pollTimeoutSeconds;
        set
        {
            if (!EqualityComparer<int>.Default.Equals(pollTimeoutSeconds, value))
            {
                OnPropertyChanging();
                pollTimeoutSeconds = value;
                ResetKeyboardInput(value);
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Stored in pendingOrderCount, then passed to SetPresetPeelWeight; an equal value, such as 0
    /// over 0, skips both the events and the call.
    /// </summary>
    public int PresetPeelWeight
    {
        get => pendingOrderCount;
        set
        {
            if (!EqualityComparer<int>.Default.Equals(pendingOrderCount, value))
            {
                OnPropertyChanging();
                pendingOrderCount = value;
                SetPresetPeelWeight(value);
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// From here through IsShowPrice, each flag stores into its own bool field and calls the
    /// matching Set method with the new value.
    /// </summary>
    public bool IsShowEditButton
    {
        get => isKeyboardInputEnabled;
        set
        {
            if (!EqualityComparer<bool>.Default.Equals(isKeyboardInputEnabled, value))
            {
                OnPropertyChanging();
                isKeyboardInputEnabled = value;
                SetShowEditButton(value);
                OnPropertyChanged();
            }
        }
    }

    public bool IsShowPriceButton
    {
        get => isBarcodeScanEnabled;
        set
        {
            if (!EqualityComparer<bool>.Default.Equals(isBarcodeScanEnabled, value))
            {
                OnPropertyChanging();
                isBarcodeScanEnabled = value;
                SetShowPriceButton(value);
                OnPropertyChanged();
            }
        }
    }

    public bool IsShowPeeledButton
    {
        get => isPrintPreviewVisible;
        set
        {
            if (!EqualityComparer<bool>.Default.Equals(isPrintPreviewVisible, value))
            {
                OnPropertyChanging();
                isPrintPreviewVisible = value;
                SetShowPeeledButton(value);
                OnPropertyChanged();
            }
        }
    }

    public bool IsMarkEnabled
    {
        get => isLabelPrintEnabled;
        set
        {
            if (!EqualityComparer<bool>.Default.Equals(isLabelPrintEnabled, value))
            {
                OnPropertyChanging();
                isLabelPrintEnabled = value;
                SetMarkEnabled(value);
                OnPropertyChanged();
            }
        }
    }

    public bool IsZeroPrint
    {
        get => isCustomerDisplayOn;
        set
        {
            if (!EqualityComparer<bool>.Default.Equals(isCustomerDisplayOn, value))
            {
                OnPropertyChanging();
                isCustomerDisplayOn = value;
                SetZeroPrint(value);
                OnPropertyChanged();
            }
        }
    }

    public bool IsShowBarcode
    {
        get => isCashDrawerOpen;
        set
        {
            if (!EqualityComparer<bool>.Default.Equals(isCashDrawerOpen, value))
            {
                OnPropertyChanging();
                isCashDrawerOpen = value;
                SetShowBarcode(value);
                OnPropertyChanged();
            }
        }
    }

    public bool IsShowPrice
    {
        get => isTareLocked;
        set
        {
            if (!EqualityComparer<bool>.Default.Equals(isTareLocked, value))
            {
                OnPropertyChanging();
                isTareLocked = value;
                SetShowPrice(value);
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// The int is kept in displayDecimals and forwarded to SetPrintAtStableNum; no range check
    /// happens here, so any int reaches that method.
    /// </summary>
    public int SelectedStableNumValue
    {
        get => displayDecimals;
        set
        {
            if (!EqualityComparer<int>.Default.Equals(displayDecimals, value))
            {
                OnPropertyChanging();
                displayDecimals = value;
                SetPrintAtStableNum(value);
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Only a CountPriceUnit with a different underlying value reaches SetDisplayCountUnit.
    /// </summary>
    public CountPriceUnit DisplayCountUnit
    {
        get => countPriceUnit;
        set
        {
            if (!EqualityComparer<CountPriceUnit>.Default.Equals(countPriceUnit, value))
            {
                OnPropertyChanging();
                countPriceUnit = value;
                SetDisplayCountUnit(value);
                OnPropertyChanged();
            }
        }
    }

    #region 云同步
    /// <summary>
    /// A real change is stored in isRoundingEnabled and then passed to ApplyDataSyncRule.
    /// </summary>
    public bool IsAutoSyncEnable
    {
        get => isRoundingEnabled;
        set
        {
            if (!EqualityComparer<bool>.Default.Equals(isRoundingEnabled, value))
            {
                OnPropertyChanging();
                isRoundingEnabled = value;
                ApplyDataSyncRule(value);
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Stored in isZeroTracking, then passed to SetHaveSyncGroup before PropertyChanged fires for
    /// IsHaveSyncGroup.
    /// </summary>
    public bool IsHaveSyncGroup
    {
        get => isZeroTracking;
        set
        {
            if (!EqualityComparer<bool>.Default.Equals(isZeroTracking, value))
            {
                OnPropertyChanging();
                isZeroTracking = value;
                SetHaveSyncGroup(value);
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// SyncGroupName and SyncGroupID are plain strings over printerName and printerPort; setting
    /// them calls no method.
    /// </summary>
    public string SyncGroupName
    {
        get => printerName;
        set => SetProperty(ref printerName, value);
    }

    public string SyncGroupID
    {
        get => printerPort;
        set => SetProperty(ref printerPort, value);
    }

    /// <summary>
    /// SetProperty raises events only when a different collection instance is assigned; the
    /// ObservableCollection itself reports items added to or removed from the current instance
    /// through CollectionChanged.
    /// </summary>
    public ObservableCollection<AutoSyncDevice> AutoSyncDevices
    {
        get => autoSyncDevices;
        set => SetProperty(ref autoSyncDevices, value);
    }

    public bool IsEditGroupEnable
    {
        get => isDeviceListLoaded;
        set => SetProperty(ref isDeviceListLoaded, value);
    }

    /// <summary>
    /// The selection is a string kept in deviceSerial and forwarded to SetAutoSyncCycle when it
    /// differs by ordinal comparison.
    /// </summary>
    public string SelectedAutoSyncFrequencyValue
    {
        get => deviceSerial;
        set
        {
            if (!EqualityComparer<string>.Default.Equals(deviceSerial, value))
            {
                OnPropertyChanging();
                deviceSerial = value;
                SetAutoSyncCycle(value);
                OnPropertyChanged();
            }
        }
    }
    #endregion

    /// <summary>
    /// Stored in isNetworkReachable, then passed to SetPriceTagOpened.
    /// </summary>
    public bool IsPriceTagOpened
    {
        get => isNetworkReachable;
        set
        {
            if (!EqualityComparer<bool>.Default.Equals(isNetworkReachable, value))
            {
                OnPropertyChanging();
                isNetworkReachable = value;
                SetPriceTagOpened(value);
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// A differing string is stored in deviceStatusText and passed to SetErpIpAddress before the
    /// change is announced; null replacing null counts as no change.
    /// </summary>
    public string ErpIpAddress
    {
        get => deviceStatusText;
        set
        {
            if (!EqualityComparer<string>.Default.Equals(deviceStatusText, value))
            {
                OnPropertyChanging();
                deviceStatusText = value;
                SetErpIpAddress(value);
                OnPropertyChanged();
            }
        }
    }
}
