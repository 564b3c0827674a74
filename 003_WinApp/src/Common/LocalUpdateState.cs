/*
 * Upload outcome; 0, the enum default, is Uploaded, and 1 is FailedUpload.
 */
namespace WinApp.Common;

public enum LocalUpdateState
{
    Uploaded = 0,
    FailedUpload = 1,
}
