/*
 * Install steps 1 to 5; each value equals its step number.
 */
namespace WinApp.Common;

public enum InstallStep
{
    Step1 = 1,
    Step2 = 2,
    Step3 = 3,
    Step4 = 4,
    Step5 = 5,
}
