/*
 * Collects the selected kinds of data into a fresh temporary folder and packs that folder into one
 * zip at outputPath. Each enabled option in ExportOptionsStruct adds one entry: the recognition
 * model fetched over gRPC as LearnData.bin, SKU icons under icons, the database as zhjdb.full and
 * the config as OneSDK.ini. ImportHelper looks for these same names when it reads such a zip back.
 * If the icon, database or config step fails, the error is logged and skipped, so the zip still
 * holds whatever succeeded.
 */
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using NORVANOR.SDK;
using WinApp.Common;
using WinApp.Common.Extensions;
using WinApp.Models;
using Serilog;
using System;

namespace WinApp.Helpers
{
    [Export]
    public class ExportHelper
    {
        //添加一个从临时文件夹导出zip文件的方法
        public async Task ReadyData(ExportOptionsStruct options, string outputPath)
        {
            // 创建临时目录
            string tempPath = Path.Combine(Path.GetTempPath(), "ExportTemp");
            // 确保目录为空
            PathExtentions.DeleteDirectory(tempPath);
            // Deleting and then recreating the fixed temp folder keeps files from an earlier
            // export out of this zip. The folder stays on disk afterwards and is cleared again on
            // the next call.
            PathExtentions.CreateDirectory(tempPath);

            // 导出数据
            if (options.IsLearnData)
            {
                Solvinix.JalsaDexPb.LearnDataExportReply learnDataExportReply;
                Solvinix.JalsaDexPb.StatusCode statusCode;
                string errorMessage;
                (learnDataExportReply, statusCode, errorMessage) = await AiGrpc.Instance.LearnDataExportAsync(Solvinix.JalsaDexPb.LearnDataExportMode.Full);
                if (statusCode == Solvinix.JalsaDexPb.StatusCode.Success && learnDataExportReply != null)
                {
                    byte[] bytes = learnDataExportReply.Data.Data_.ToByteArray();

                    // These using declarations dispose the writer and the stream when this if
                    // block ends, so the file is complete on disk before the folder is zipped.
                    using var fs = new FileStream(Path.Combine(tempPath, "LearnData.bin"), FileMode.Create, FileAccess.Write);
                    using var bw = new BinaryWriter(fs);
                    bw.Write(bytes);
                    Log.Information("导出识别模型成功");
                }
                else
                {
                    Log.Error("导出识别模型失败" + errorMessage);
                }
            }

            if (options.IsIcons)
            {
                try
                {
                    // 导出商品图标
                    string iconsPath = Path.Combine(tempPath, "icons");
                    // 确保目录存在
                    PathExtentions.CreateDirectory(iconsPath);
                    foreach (var sku in Service.SkuService.SkuCache.Values)
                    {
                        // Only SKUs that have an icon name and are not marked deleted (IsDeleted
                        // == 0) are copied, and missing source files are skipped without logging.
                        if (!string.IsNullOrEmpty(sku.IconName) && sku.IsDeleted == 0)
                        {
                            string iconPath = Path.Combine(AppConstants.IconsPath, sku.IconName);
                            string destIconPath = Path.Combine(iconsPath, sku.IconName);
                            if (File.Exists(iconPath))
                            {
                                File.Copy(iconPath, destIconPath, true);
                            }
                        }
                    }
                    Log.Information("导出图标成功");
                }
                catch (Exception ex)
                {
                    Log.Error("导出图标失败" + ex.Message);
                }
            }

            if (options.IsDbData)
            {
                try
                {
                    // 导出数据库文件
                    string indexPath = Path.Combine(tempPath, "zhjdb.full");
                    File.Copy(AppConstants.DatabasePath, indexPath, true);
                    Log.Information("导出完整数据库成功");
                }
                catch (Exception ex)
                {
                    Log.Error("导出数据库失败" + ex.Message);
                }
            }

            if (options.IsIniFile)
            {
                try
                {
                    // 导出配置文件
                    string iniPath = Path.Combine(tempPath, "OneSDK.ini");
                    File.Copy(AppConstants.IniFilePath, iniPath, true);
                    Log.Information("导出配置文件成功");
                }
                catch (Exception ex)
                {
                    Log.Error("导出配置文件失败" + ex.Message);
                }
            }

            // 将整个文件夹压缩到zip文件
            ZipFile.CreateFromDirectory(tempPath, outputPath);


        }

    }

}
