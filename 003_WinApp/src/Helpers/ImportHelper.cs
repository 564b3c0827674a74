/*
 * Restores data from a zip made by ExportHelper. The archive is extracted into a fixed temp
 * folder, and its subfolders are merged into the icons folder. The files LearnData.bin, zhjdb.full
 * and OneSDK.ini are matched by name, ignoring case: the first is sent to the recognition service
 * and the other two are copied into the application folder, while any other file is ignored. After
 * that, the SKU service drops its demo data and reloads its cache. Errors are logged rather than
 * thrown, so the caller gets no signal of a partial import.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using Serilog;
using System;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using NORVANOR.SDK;
using WinApp.Common;
using WinApp.Common.Extensions;

namespace WinApp.Helpers
{
    [Export]
    public class ImportHelper
    {

        /// <summary>
        /// 导入系统资源数据
        /// </summary>
        /// <param name="sourcePath">zip文件路径</param>
        /// <param name="mode">识别模型导入方式</param>
        public async Task ImportDataAsync(string sourcePath, Solvinix.JalsaDexPb.LearnDataImportMode mode)
        {
            try
            {
                // 创建临时目录
                string tempPath = Path.Combine(Path.GetTempPath(), "ImportTemp");
                // The folder is cleared first because ZipFile.ExtractToDirectory throws when a
                // file it would write already exists. Extraction creates the folder itself.
                PathExtentions.DeleteDirectory(tempPath);  // 清空临时目录

                // 解压zip文件
                ZipFile.ExtractToDirectory(sourcePath, tempPath);

                // 处理解压后的文件
                await ProcessFiles(tempPath, mode);
                // Runs only if extraction and ProcessFiles did not throw. A failed model upload or
                // file copy is only logged inside ProcessFiles and does not prevent this reload.
                Ioc.Default.GetRequiredService<Service.SkuService>().ClearDemoData();
                Ioc.Default.GetRequiredService<Service.SkuService>().LoadCache();
            }
            catch (Exception ex)
            {
                Log.Error("导出系统资源失败" + ex.Message);
            }
        }

        private async Task ProcessFiles(string tempPath, Solvinix.JalsaDexPb.LearnDataImportMode mode)
        {
            // 合并图标文件夹
            foreach (string directory in Directory.GetDirectories(tempPath))
            {
                // Every extracted subfolder is merged into the icons folder, whatever its name.
                // Only files directly inside each subfolder are copied, and deeper folders are not
                // visited.
                MergeDirectory(directory, AppConstants.IconsPath);
            }

            // 处理文件
            foreach (var file in Directory.GetFiles(tempPath))
            {
                var fileName = Path.GetFileName(file);
                if (string.Equals(fileName, "LearnData.bin", StringComparison.OrdinalIgnoreCase))
                {
                    // 执行上传
                    using var fs = new FileStream(file, FileMode.Open, FileAccess.Read);
                    using var br = new BinaryReader(fs);
                    long size = fs.Length;
                    // The whole file is read into memory and wrapped as a protobuf ByteString for
                    // the gRPC upload. mode is passed through unchanged from ImportDataAsync.
                    var bytes = Google.Protobuf.ByteString.CopyFrom(br.ReadBytes((int)size));

                    (var status, var errorMessage) = await AiGrpc.Instance.LearnDataImportAsync(bytes, mode);

                    if (status == Solvinix.JalsaDexPb.StatusCode.Success)
                    {
                        Log.Information("导入识别模型成功");
                    }
                    else
                    {
                        Log.Error("导入识别模型失败:" + errorMessage);
                    }


                }
                else if (string.Equals(fileName, "zhjdb.full", StringComparison.OrdinalIgnoreCase))
                {
                    // 导入数据库文件
                    try
                    {
                        string databasePath = Path.Combine(AppConstants.AppFolder, "zhjdb.full");
                        // The database and config copies overwrite the current files in
                        // AppConstants.AppFolder. A failed copy is logged, and the loop moves on
                        // to the next extracted file.
                        File.Copy(file, databasePath, true);
                        Log.Information("导入完整数据库成功");
                    }
                    catch (Exception ex)
                    {
                        Log.Error("导入数据库失败:" + ex.Message);
                    }
                }
                else if (string.Equals(fileName, "OneSDK.ini", StringComparison.OrdinalIgnoreCase))
                {
                    // 导入配置文件
                    try
                    {
                        string iniPath = Path.Combine(AppConstants.AppFolder, "OneSDK.ini");
                        File.Copy(file, iniPath, true);
                        Log.Information("导入配置文件成功");
                    }
                    catch (Exception ex)
                    {
                        Log.Error("导入配置文件失败:" + ex.Message);
                    }
                }
            }
        }


        //添加一个原先的文件夹向目标文件夹合并的方法
        private void MergeDirectory(string targetDir, string sourceDir)
        {
            try
            {
                //创建目标文件夹
                PathExtentions.CreateDirectory(sourceDir);
                foreach (string file in Directory.GetFiles(targetDir))
                {
                    string fileName = Path.GetFileName(file);
                    string sourceFile = Path.Combine(targetDir, fileName);
                    string destFile = Path.Combine(sourceDir, fileName);
                    // A file already present in sourceDir is kept, so an import only adds icons
                    // that are missing and never replaces existing ones.
                    if (!File.Exists(destFile))
                    {
                        File.Copy(sourceFile, destFile, true);
                    }
                }
                Log.Information("合并文件夹成功");
            }
            catch (Exception ex)
            {
                Log.Error("合并文件夹失败:" + ex.Message);
            }
        }
    }
}
