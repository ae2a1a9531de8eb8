/*
 * Drives the main window's navigation groups and document tabs. ContentClick shows the loading
 * panel, stores the requested caption and content, and starts a worker that only sleeps one
 * second. On completion the UI thread either selects an existing tab with that caption or adds a
 * new closable DocumentPanel, then hides the loading panel. Open, Close and IsOpen fold a
 * navigation group by toggling the second child of the border's parent.
 */
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace DALSARIO.Controller
{
    public static class XNavControl
    {
        #region Background Worker
        // 비동기 화면 로딩 작업을 처리하기 위해 BackgroundWorker 선언
        public static BackgroundWorker bw = null;

        // bw 클래스 인스턴스화 및 각 이벤트에 대한 핸들러 지정
        public static void SetBackgroundWorker()
        {
            // This must run before ContentClick. Otherwise bw is null, the call throws, and the
            // empty catch leaves the loading panel visible.
            bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
        }

        private static void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // 화면 로딩의 지연현상이 체감되지 않도록 1초 슬립
            Thread.Sleep(1000);
        }


        public static string _name;
        public static object _content;

        private static void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new System.Action( () =>
                        { 
                            var group = DXMainWindow._documentGroup;
                            // Matching starts at index 1, so the group's first item is never
                            // reused by caption. On a match, the stored _content is not used.
                            for (int i = 1; i < group.Items.Count; i++)
                            {
                                if ((group.Items[i] as DevExpress.Xpf.Docking.DocumentPanel).Caption.ToString() == _name)
                                {
                                    group.SelectedTabIndex = i;
                                    DXMainWindow._loadingPanel.Visibility = Visibility.Hidden;
                                    return;
                                }
                            }

                            var tDocPanel = new DevExpress.Xpf.Docking.DocumentPanel();
                            tDocPanel.Caption = _name;
                            tDocPanel.Content = _content;
                            tDocPanel.ShowCloseButton = true;
                            group.Items.Add(tDocPanel);
                            group.SelectedTabIndex = group.Items.Count - 1;
                            DXMainWindow._loadingPanel.Visibility = Visibility.Hidden;
                        }));
            }
            catch
            {
            }
        }
        #endregion

        public static void Open(Border border)
        {
            (border.Parent as StackPanel).Children[1].Visibility = Visibility.Visible;
            ((((border.Child as Grid).Children[1] as Border).Child as Label).Content) = "-";
        }

        public static void Close(Border border)
        {
            (border.Parent as StackPanel).Children[1].Visibility = Visibility.Collapsed;
            ((((border.Child as Grid).Children[1] as Border).Child as Label).Content) = "+";
        }

        public static bool IsOpen(Border border)
        {
            return (border.Parent as StackPanel).Children[1].Visibility == Visibility.Visible;
        }

        public static void ContentClick(string name, object content)
        {
            try
            {
                DXMainWindow._loadingPanel.Visibility = Visibility.Visible;
                _name = name;
                _content = content;
                // _name and _content are read only when the worker completes. A click while the
                // worker is busy makes RunWorkerAsync throw, which is swallowed, but the fields
                // are already overwritten, so the later request is the one opened.
                bw.RunWorkerAsync();
            }
            catch
            {

            }
        }
    }
}
