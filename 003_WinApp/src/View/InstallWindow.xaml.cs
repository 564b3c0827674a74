/*
 * Runs a five-step setup wizard that fills the primary screen and keeps each step's state (NotSet,
 * Active or AlreadySet) in the shared SettingViewModel, where the step buttons read it. The field
 * currentStep tracks which step is Active, and every move first marks the step being left as
 * AlreadySet, then marks the target Active. Next and Back move one step at a time, and a step
 * button jumps straight to any step already visited. Finishing step 5 closes the window and
 * records that setup is complete, so a later opening can jump to any step at once.
 */
using WinApp.Class;
using WinApp.Common;
using WinApp.Common.Tools;
using WinApp.Controls;
using WinApp.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WinApp.View {
    /// <summary>
    /// InstallWindow.xaml 的交互逻辑
    /// </summary>
    public partial class InstallWindow : Window {
        /// <summary>
        /// The same SettingViewModel instance comes from the locator, so step states written here
        /// stay there after the window closes and are reset by the next constructor.
        /// </summary>
        readonly SettingViewModel viewModel = ViewModelLocator.SettingViewModel;
        /// <summary>
        /// Only one step is Active at a time, and this field must name it; the click handlers use
        /// it to know which step to mark AlreadySet.
        /// </summary>
        InstallStep currentStep = InstallStep.Step1;

        public InstallWindow() {
            InitializeComponent();
            this.Top = 0;
            this.Left = 0;
            this.Width = SystemParameters.PrimaryScreenWidth;
            this.Height = SystemParameters.PrimaryScreenHeight;

            // Step 1 has no Back button, so the button grid uses a single column and Next fills
            // the row.
            UniformGridButtons.Columns = 1;
            ButtonNext.Content = "下一步";
            ButtonPreview.Visibility = Visibility.Hidden;

            // After a completed setup, steps 2 to 5 start as AlreadySet, which is the only state
            // the step buttons respond to, so the user can jump straight to any of them.
            if (Settings.Instance.IsInstallStepOvered) {
                viewModel.Step1 = InstallStepState.Active;
                viewModel.Step2 = InstallStepState.AlreadySet;
                viewModel.Step3 = InstallStepState.AlreadySet;
                viewModel.Step4 = InstallStepState.AlreadySet;
                viewModel.Step5 = InstallStepState.AlreadySet;
            } else {
                viewModel.Step1 = InstallStepState.Active;
                viewModel.Step2 = InstallStepState.NotSet;
                viewModel.Step3 = InstallStepState.NotSet;
                viewModel.Step4 = InstallStepState.NotSet;
                viewModel.Step5 = InstallStepState.NotSet;
            }
            // However the wizard closes (a tap outside or the title bar), step 4 ends as leaving
            // the step does, so the camera stops streaming; desktop-mode auto invoke is restored on
            // Windows 10, and the POS view is unpaused and asked to re-read its language setting.
            Closed += (s, e) => {
                if (viewModel.Step4 == InstallStepState.Active) viewModel.Step4 = InstallStepState.AlreadySet;
                if (AppVariables.IsWin10) Utils.EnableDesktopModeAutoInvoke(0);

                ViewModelLocator.PosWindowViewModel.IsPause = false;
                WeakReferenceMessenger.Default.Send("", "PosUpdateLanguage");//重新检测内部语言设置
            };
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e) {
            CloseWindow();
        }

        private void CloseWindow() {
            // The Closed handler ends the pause before the main window gets focus back.
            this.Close();
            Application.Current.MainWindow.Activate();
        }

        /// <summary>
        /// The check keeps an already visible window from being shown again.
        /// </summary>
        public void ShowWindow() {
            if (!this.IsVisible) {
                this.Show();
            }
        }

        private void InstallStepButton_Click(object sender, RoutedEventArgs e) {
            if (sender is InstallStepButton button) {
                // The button's Tag holds the step's state, so tapping the Active step or a step
                // never reached does nothing.
                if ((InstallStepState)button.Tag != InstallStepState.AlreadySet) return;

                // The step being left is marked AlreadySet before the target becomes Active, so it
                // stays available for a later jump.
                switch (currentStep) {
                    case InstallStep.Step1:
                        viewModel.Step1 = InstallStepState.AlreadySet;
                        break;
                    case InstallStep.Step2:
                        viewModel.Step2 = InstallStepState.AlreadySet;
                        break;
                    case InstallStep.Step3:
                        viewModel.Step3 = InstallStepState.AlreadySet;
                        break;
                    case InstallStep.Step4:
                        viewModel.Step4 = InstallStepState.AlreadySet;
                        break;
                    case InstallStep.Step5:
                        viewModel.Step5 = InstallStepState.AlreadySet;
                        break;
                }

                // StepNum is turned into text and parsed, and the number is cast to InstallStep,
                // so it selects the case whose enum value matches. For example, on step 3 a tap on
                // the step 1 button sets Step3 to AlreadySet and Step1 to Active, and the layout
                // drops back to one column with Back hidden.
                if (int.TryParse(button.StepNum.ToString(), out int step)) {
                    switch ((InstallStep)step) {
                        case InstallStep.Step1:
                            UniformGridButtons.Columns = 1;
                            ButtonPreview.Visibility = Visibility.Hidden;
                            ButtonNext.Content = "下一步";
                            currentStep = InstallStep.Step1;
                            viewModel.Step1 = InstallStepState.Active;
                            break;
                        case InstallStep.Step2:
                            // From step 2 onward Back is shown and the grid splits into two
                            // columns; the caption resets in case the user leaves step 5, whose
                            // caption is "完成".
                            UniformGridButtons.Columns = 2;
                            ButtonPreview.Visibility = Visibility.Visible;
                            ButtonNext.Visibility = Visibility.Visible;
                            ButtonNext.Content = "下一步";
                            currentStep = InstallStep.Step2;
                            viewModel.Step2 = InstallStepState.Active;
                            break;
                        case InstallStep.Step3:
                            UniformGridButtons.Columns = 2;
                            ButtonPreview.Visibility = Visibility.Visible;
                            ButtonNext.Visibility = Visibility.Visible;
                            ButtonNext.Content = "下一步";
                            currentStep = InstallStep.Step3;
                            viewModel.Step3 = InstallStepState.Active;
                            break;
                        case InstallStep.Step4:
                            UniformGridButtons.Columns = 2;
                            ButtonPreview.Visibility = Visibility.Visible;
                            ButtonNext.Visibility = Visibility.Visible;
                            ButtonNext.Content = "下一步";
                            currentStep = InstallStep.Step4;
                            viewModel.Step4 = InstallStepState.Active;
                            break;
                        case InstallStep.Step5:
                            UniformGridButtons.Columns = 2;
                            ButtonPreview.Visibility = Visibility.Visible;
                            ButtonNext.Visibility = Visibility.Visible;
                            ButtonNext.Content = "下一步";
                            currentStep = InstallStep.Step5;
                            viewModel.Step5 = InstallStepState.Active;
                            break;
                    }
                }
            }
        }

        private void ButtonPreview_Click(object sender, RoutedEventArgs e) {
            // Back moves one step down; on step 1 nothing happens, since Back is hidden there
            // anyway.
            switch (currentStep) {
                case InstallStep.Step1:
                    break;
                case InstallStep.Step2:
                    // Going back to step 1 restores its single-column layout with Back hidden.
                    currentStep = InstallStep.Step1;
                    UniformGridButtons.Columns = 1;
                    ButtonNext.Content = "下一步";
                    ButtonPreview.Visibility = Visibility.Hidden;
                    viewModel.Step1 = InstallStepState.Active;
                    viewModel.Step2 = InstallStepState.AlreadySet;
                    break;
                case InstallStep.Step3:
                    currentStep = InstallStep.Step2;
                    viewModel.Step2 = InstallStepState.Active;
                    viewModel.Step3 = InstallStepState.AlreadySet;
                    break;
                case InstallStep.Step4:
                    currentStep = InstallStep.Step3;
                    viewModel.Step3 = InstallStepState.Active;
                    viewModel.Step4 = InstallStepState.AlreadySet;
                    break;
                case InstallStep.Step5:
                    currentStep = InstallStep.Step4;
                    viewModel.Step4 = InstallStepState.Active;
                    viewModel.Step5 = InstallStepState.AlreadySet;
                    // Leaving step 5 turns the "完成" caption back into "下一步".
                    ButtonNext.Content = "下一步";
                    break;
                default:
                    break;
            }
        }

        private void ButtonNext_Click(object sender, RoutedEventArgs e) {
            // Back is hidden only on step 1, so this shows it as soon as Next leaves that step.
            if (ButtonPreview.Visibility == Visibility.Hidden) {
                UniformGridButtons.Columns = 2;
                ButtonPreview.Visibility = Visibility.Visible;
            }
            switch (currentStep) {
                case InstallStep.Step1:
                    currentStep = InstallStep.Step2;
                    viewModel.Step1 = InstallStepState.AlreadySet;
                    viewModel.Step2 = InstallStepState.Active;
                    break;
                case InstallStep.Step2:
                    currentStep = InstallStep.Step3;
                    viewModel.Step2 = InstallStepState.AlreadySet;
                    viewModel.Step3 = InstallStepState.Active;
                    break;
                case InstallStep.Step3:
                    currentStep = InstallStep.Step4;
                    viewModel.Step3 = InstallStepState.AlreadySet;
                    viewModel.Step4 = InstallStepState.Active;
                    break;
                case InstallStep.Step4:
                    currentStep = InstallStep.Step5;
                    viewModel.Step4 = InstallStepState.AlreadySet;
                    viewModel.Step5 = InstallStepState.Active;
                    // Step 5 is the last, so Next reads "完成" there and the next press ends the
                    // wizard.
                    ButtonNext.Content = "完成";
                    break;
                case InstallStep.Step5:
                    // The window closes before the completion flag is saved, so the Closed handler
                    // runs with the flag still unset.
                    CloseWindow();
                    Settings.Instance.IsInstallStepOvered = true;
                    break;
                default:
                    break;
            }
        }
    }
}
