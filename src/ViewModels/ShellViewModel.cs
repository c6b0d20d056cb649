/*
 * Hosts the group-teaching main window. It shows one of two canvas view models in the centre and
 * handles event-aggregator messages for session selection, compare mode, full screen, the
 * whiteboard, saving and exit, sending frame start and stop commands through SessionManager. Both
 * canvases are created once in the constructor and swapped in and out of CenterControl; most
 * handlers branch on which one CenterControl holds, or on IsComparing. While full screen is open,
 * CenterControl and DrawToolControlContent are null and the CenterCanvasViewModel holds them until
 * it closes. The draw toolbar's undo and restore flags are refreshed from the visible canvas after
 * every draw, undo, restore or clear.
 */
using Caliburn.Micro;
using ZaldeTix.GroupTeaching.Manager;
using ZaldeTix.GroupTeaching.Models;
using ZaldeTix.GroupTeaching.Models.CommandModels;
using ZaldeTix.GroupTeaching.Models.Constants;
using ZaldeTix.GroupTeaching.Models.EventModels;
using ZaldeTix.GroupTeaching.Models.EventModels.DrawToolbar;
using ZaldeTix.GroupTeaching.Utilities;
using ZaldeTix.GroupTeaching.Utilities.Extensions;
using ZaldeTix.GroupTeaching.ViewModels.CenterCanvas;
using ZaldeTix.GroupTeaching.ViewModels.Notifications;
using ZaldeTix.GroupTeaching.ViewModels.Whiteboard;
using ZaldeTix.GroupTeaching.Views;
using ZaldeTix.WPF.Controls.DrawControls.DrawModels;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using ZaldeTix.GroupTeaching.ViewModels.ToolBars;

namespace ZaldeTix.GroupTeaching.ViewModels
{
    public class ShellViewModel : ViewScreen<ShellView>, IHandle<ListBoxSessionSelectedEventModel>, IHandle<ToolBarExitEventModel>, IHandle<AdditionWhiteBoradEventModel>, IHandle<AdditionFullScreenEventModel>, IHandle<AdditionCompareEventModel>, IHandle<DrawSaveEventModel>, IHandle<DrawCanDrawEventModel>, IHandle<AdditionGroupBoardcastEventModel>, IHandle<AdditionMinEventModel>
    {
        private IEventAggregator _event;
        private IWindowManager _window;

        /// <summary>
        /// Canvas type tag for this window: DrawCanDraw and DrawSave messages carrying any other
        /// type are ignored, and the draw toolbar and the initial pencil selection are created with
        /// this value.
        /// </summary>
        private const int _canvasType = 0;//画布类型  分组教学主画布

        private bool _canDraw = false;
        private SessionListViewModel rightToolControlContent = new SessionListViewModel();
        private SingleCanvasViewModel _singleCanvasViewModel;
        private DoubleCanvasViewModel _doubleCanvasViewModel;
        private WhiteboardMainViewModel _whiteboardMainViewModel;
        private TipNotificationViewModel _tipNotificationViewModel;
        private CenterCanvasViewModel _centerCanvasViewModel;
        private DrawFullScreenToolBarExtensionViewModel drawToolControlContent;
        private ViewAware centerControl;
        private SystemToolbarViewModel systemToolbarControl = new SystemToolbarViewModel();
        /// <summary>
        /// Backing field for IsComparing, which decides whether a session selection goes to the
        /// single canvas or to the compare panes.
        /// </summary>
        private bool isComparing = false;//是否是对比
        private AdditionToolViewModel additionToolControl = new AdditionToolViewModel();
        private string header = "分组教学";
        private string subject = "主题";
        private bool isBoradcasting;

        public ShellViewModel()
        {
            _event = IoC.Get<IEventAggregator>();
            _window = IoC.Get<IWindowManager>();
            // Subscribing registers every IHandle<T> this class implements, so the Handle methods
            // below receive published messages from here on.
            _event.Subscribe(this);

            // The single canvas gets the default UDP exhibition port, the same port
            // SingleCanvasSessionChanged puts in its frame commands.
            _singleCanvasViewModel = new SingleCanvasViewModel(GlobalConfigConstant.DefaultUdpExhibitionPort);
            // Both canvases report to the same handlers, and the undo/restore refresh works out
            // which one is showing.
            _singleCanvasViewModel.OnDrawCompleted += CanvasViewModel_OnDrawCompleted;
            _singleCanvasViewModel.OnUndo += CanvasViewModel_OnUndo;
            _singleCanvasViewModel.OnRestore += CanvasViewModel_OnRestore;
            _singleCanvasViewModel.OnClear += CanvasViewModel_OnClear;
            _doubleCanvasViewModel = new DoubleCanvasViewModel();
            _doubleCanvasViewModel.OnDrawCompleted += CanvasViewModel_OnDrawCompleted;
            _doubleCanvasViewModel.OnUndo += CanvasViewModel_OnUndo;
            _doubleCanvasViewModel.OnRestore += CanvasViewModel_OnRestore;
            _doubleCanvasViewModel.OnClear += CanvasViewModel_OnClear;
        }

        /// <summary>
        /// 右侧工具列表
        /// </summary>
        public SessionListViewModel RightToolControlContent
        {
            get => rightToolControlContent;
            set
            {
                rightToolControlContent = value;
                NotifyOfPropertyChange(() => RightToolControlContent);
            }
        }

        /// <summary>
        /// 画笔工具栏扩展
        /// </summary>
        public DrawFullScreenToolBarExtensionViewModel DrawToolControlContent { get => drawToolControlContent; set { drawToolControlContent = value; NotifyOfPropertyChange(() => DrawToolControlContent); } }

        /// <summary>
        /// 系统工具栏
        /// </summary>
        public SystemToolbarViewModel SystemToolbarControl { get => systemToolbarControl; set { systemToolbarControl = value; NotifyOfPropertyChange(() => SystemToolbarControl); } }
        /// <summary>
        /// 附加工具栏  白板
        /// </summary>
        public AdditionToolViewModel AdditionToolControl { get => additionToolControl; set { additionToolControl = value; NotifyOfPropertyChange(() => AdditionToolControl); } }

        /// <summary>
        /// 中心内容
        /// </summary>
        public ViewAware CenterControl { get => centerControl; set { centerControl = value; NotifyOfPropertyChange(() => CenterControl); } }

        /// <summary>
        /// 操作标题
        /// </summary>
        public string Header { get => header; set { header = value; NotifyOfPropertyChange(() => Header); } }

        /// <summary>
        /// 勾选的主题
        /// </summary>
        public string Subject { get => subject; set { subject = value; NotifyOfPropertyChange(() => Subject); } }

        /// <summary>
        /// 是否对比中
        /// </summary>
        public bool IsComparing { get => isComparing; set { isComparing = value; NotifyOfPropertyChange(() => IsComparing); } }

        /// <summary>
        /// 是否广播中
        /// </summary>
        public bool IsBoradcasting { get => isBoradcasting; set { isBoradcasting = value; NotifyOfPropertyChange(() => IsBoradcasting); } }
        #region 生命周期
        /// <summary>
        /// 加载完成
        /// </summary>
        /// <param name="view"></param>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // The single canvas is the starting content; compare mode later swaps in the double
            // canvas and back.
            CenterControl = _singleCanvasViewModel;
            DrawToolControlContent = new DrawFullScreenToolBarExtensionViewModel(_canvasType);
            _event.Publish(new ShapeSelectionChangedEventModel(ShapeType.Pencil, _canvasType));
            // The session connection and the UDP exhibition service are started when the view
            // loads, not in the constructor.
            SessionManager.Instance.Connect("127.0.0.1", 8899);

            UdpExhibitionManager.Instance.Start();//启动画面传输服务
            DrawToolControlContent.SetShowHiddenButton(false);
        }
        #endregion
        #region 事件订阅
        /// <summary>
        /// 设备选中事件
        /// </summary>
        /// <param name="message"></param>
        public void Handle(ListBoxSessionSelectedEventModel message)
        {
            // IsComparing is set by the compare handler; while it is true a selection fills one of
            // the two compare panes instead of the single canvas.
            if (IsComparing)
                DoubleCanvasSessionChanged(message);
            else
                SingleCanvasSessionChanged(message);
        }

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="message"></param>
        public void Handle(ToolBarExitEventModel message)
        {
            // The close command goes to the session before the window closes and the application
            // shuts down.
            var ev = new PadBasicModel<EmptyModel>(CommandNames.AppClose, new EmptyModel());
            SessionManager.Instance.SendMessage(CommandNames.MainCommand, ev);
            TryClose();
            Application.Current.Shutdown();
        }

        /// <summary>
        /// 创建全屏签批
        /// </summary>
        /// <param name="message"></param>
        public void Handle(AdditionFullScreenEventModel message)
        {
            // The handler is detached from any earlier full-screen view model so that its close no
            // longer hands content back to the shell.
            if (_centerCanvasViewModel != null)
                _centerCanvasViewModel.OnClosed -= CenterCanvasViewModelClosed;

            // The full-screen view model takes the current centre content and toolbar, and the
            // shell's copies are set to null until CenterCanvasViewModelClosed restores them.
            // While they are null, RefreshUndoRestore matches neither canvas and the save handler
            // falls back to _centerCanvasViewModel.
            _centerCanvasViewModel = new CenterCanvasViewModel(CenterControl, DrawToolControlContent);
            _centerCanvasViewModel.OnClosed += CenterCanvasViewModelClosed;
            CenterControl = null;
            DrawToolControlContent = null;
            IoC.Get<IWindowManager>().ShowWindow(_centerCanvasViewModel);
        }

        /// <summary>
        /// 创建白板
        /// </summary>
        /// <param name="message"></param>
        public void Handle(AdditionWhiteBoradEventModel message)
        {
            // A new whiteboard is built only when none exists or its window has closed, since
            // ViewScreen sets IsDisposed on Closed. Otherwise the existing window is shown and
            // brought to the front.
            if (_whiteboardMainViewModel == null || _whiteboardMainViewModel.IsDisposed)
            {
                _whiteboardMainViewModel = new WhiteboardMainViewModel();
                _window.ShowWindow(_whiteboardMainViewModel);
            }
            else
            {
                _whiteboardMainViewModel.Show();
                _whiteboardMainViewModel.Activate();
            }
        }


        /// <summary>
        /// 最小化
        /// </summary>
        /// <param name="message"></param>
        public void Handle(AdditionMinEventModel message)
        {
            // View is the window that ViewScreen captured when the view loaded.
            View.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// 创建对比讲评
        /// </summary>
        /// <param name="message"></param>
        public void Handle(AdditionCompareEventModel message)
        {
            // On entering compare mode, the single canvas saves its annotation and drops its
            // current kid before the double canvas is shown, and Subject is emptied. On leaving,
            // the double canvas saves its annotations and is cleared. Both directions reset the
            // session list's default selection.
            IsComparing = message.IsComparing;

            if (message.IsComparing)
            {
                _singleCanvasViewModel.SaveAnnotation();
                _singleCanvasViewModel.ClearCurrentKid();
                CenterControl = _doubleCanvasViewModel;
                Header = "对比讲评";
                Subject = "";
            }
            else
            {
                Header = "分组教学";
                _doubleCanvasViewModel.SaveAnnotations();
                _doubleCanvasViewModel.Clear();
                CenterControl = _singleCanvasViewModel;
            }
            RightToolControlContent.SetSwitchDefaultSelected();
        }

        /// <summary>
        /// 是否能够画画
        /// </summary>
        /// <param name="message"></param>
        public void Handle(DrawCanDrawEventModel message)
        {
            // Drawing permission is applied to both canvases, so whichever one is shown after a
            // compare switch already has it.
            if (message.CanvasType != _canvasType) return;
            _canDraw = message.CanDraw;
            _singleCanvasViewModel.SetCanDraw(message.CanDraw);
            _doubleCanvasViewModel.SetCanDraw(message.CanDraw);
        }

        /// <summary>
        /// 创建分组广播
        /// </summary>
        /// <param name="message"></param>
        public void Handle(AdditionGroupBoardcastEventModel message)
        {
            Execute.OnUIThread(() => IsBoradcasting = message.IsStart);
        }

        /// <summary>
        /// 保存画布文件
        /// </summary>
        /// <param name="ev"></param>
        public void Handle(DrawSaveEventModel ev)
        {
            if (ev.CanvasType != _canvasType) return;
            // Screenshots go to a fixed folder on the desktop. Each is named by the local time
            // down to milliseconds, 17 digits in the pattern yyyyMMddHHmmssfff, with a .jpg
            // extension.
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "分组教学截图", DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".jpg");
            bool result = false;
            // The canvas is found from CenterControl, or from the full-screen view model when
            // CenterControl is null. Any content other than the single canvas is saved as the
            // double canvas, from its left and right canvases together. If neither is set, result
            // stays false and a failure tip is shown.
            if (centerControl != null)
            {
                if (centerControl == _singleCanvasViewModel)
                    result = ImageHelper.CanvasToImage(_singleCanvasViewModel.Canvas, path);
                else
                    result = ImageHelper.CanvasToImage(_doubleCanvasViewModel.LeftCanvas.Canvas, _doubleCanvasViewModel.RightCanvas.Canvas, path);
            }
            else if (_centerCanvasViewModel != null)
            {
                if (_centerCanvasViewModel.CenterControl == _singleCanvasViewModel)
                    result = ImageHelper.CanvasToImage(_singleCanvasViewModel.Canvas, path);
                else
                    result = ImageHelper.CanvasToImage(_doubleCanvasViewModel.LeftCanvas.Canvas, _doubleCanvasViewModel.RightCanvas.Canvas, path);
            }

            string text = string.Empty;
            if (result)
                text = "保存成功";
            else
                text = "保存失败";

            // Only the newest tip's close is listened to; the old tip is unhooked so that closing
            // it does not re-enable saving.
            if (_tipNotificationViewModel != null)
            {
                _tipNotificationViewModel.OnClosed -= TipNotificationViewModel_OnClosed;
                _tipNotificationViewModel = null;
            }
            _tipNotificationViewModel = new TipNotificationViewModel(result, text);
            _tipNotificationViewModel.OnClosed += TipNotificationViewModel_OnClosed;
            _window.ShowWindow(_tipNotificationViewModel);
        }

        /// <summary>
        /// Re-enables Save on the shell's toolbar or, when that is null, on the full-screen
        /// window's toolbar, marshalled to the UI thread.
        /// </summary>
        private void TipNotificationViewModel_OnClosed()
        {
            if (drawToolControlContent != null)
                Execute.OnUIThread(() => drawToolControlContent.IsSaveEnabled = true);
            else if (_centerCanvasViewModel != null)
                Execute.OnUIThread(() => _centerCanvasViewModel.DrawToolControlContent.IsSaveEnabled = true);
        }
        #endregion
        #region 业务
        /// <summary>
        /// 单窗口 选中设备发生改变
        /// </summary>
        /// <param name="message"></param>
        private void SingleCanvasSessionChanged(ListBoxSessionSelectedEventModel message)
        {
            // Type 0 always shows the kid, sends a frame start or stop matching the selection and
            // restores the default Subject. Type 1 shows the kid and uses its name as Subject only
            // when selected; deselecting empties Subject and leaves the exhibition as it is. Both
            // use the default exhibition port, and any other type does nothing.
            if (message.Type == 0)
            {
                _singleCanvasViewModel.SetExhibition(message.Kid);
                Subject = "主题";
                SendFrameMessage(message.Kid, message.IsSelected, GlobalConfigConstant.DefaultUdpExhibitionPort);
            }
            else if (message.Type == 1)
            {
                if (message.IsSelected)
                {
                    _singleCanvasViewModel.SetExhibition(message.Kid);
                    Subject = message.Name;
                }
                else
                {
                    Subject = "";
                }
                SendFrameMessage(message.Kid, message.IsSelected, GlobalConfigConstant.DefaultUdpExhibitionPort);
            }
        }
        /// <summary>
        /// 双窗口 选中设备发生改变
        /// </summary>
        /// <param name="message"></param>
        private void DoubleCanvasSessionChanged(ListBoxSessionSelectedEventModel message)
        {
            // Type 0 only updates a pane and sends no frame command. Type 1 uses the port that
            // SetCanvas returns: with a port, the start or stop is sent on it; without one, a stop
            // on port 0 is sent when deselecting and nothing is sent when selecting.
            if (message.Type == 0)
            {
                _doubleCanvasViewModel.SetCanvas(message.Kid, message.Name, message.IsSelected);
            }
            else if (message.Type == 1)
            {
                int? port = _doubleCanvasViewModel.SetCanvas(message.Kid, message.Name, message.IsSelected);

                if (port != null)
                    SendFrameMessage(message.Kid, message.IsSelected, port.Value);
                else
                {
                    if (!message.IsSelected)
                        SendFrameMessage(message.Kid, false, 0);
                }
            }
        }

        /// <summary>
        /// 发送画面开启关闭请求
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isStart"></param>
        private void SendFrameMessage(string id, bool isStart, int port)
        {
            // The command carries the kid, the start flag and the port, e.g. (kid, true, default
            // exhibition port) to begin a single-canvas stream.
            var ev = new PadBasicModel<ScreenFrameControlModel>(CommandNames.MultiScreenFrameControl, new ScreenFrameControlModel(id, isStart, port));
            // Every command in this class goes on the main command channel.
            SessionManager.Instance.SendMessage(CommandNames.MainCommand, ev);
        }
        #endregion
        /// <summary>
        /// Runs when full screen closes: the centre content and toolbar are taken back, and the
        /// toolbar's hidden button is switched off again as in OnViewLoaded.
        /// </summary>
        private void CenterCanvasViewModelClosed(CenterCanvasViewModel content)
        {
            CenterControl = content.CenterControl;
            DrawToolControlContent = content.DrawToolControlContent;
            DrawToolControlContent.SetShowHiddenButton(false);
        }

        #region 撤销重做
        /// <summary>
        /// Undo/restore state is copied from whichever canvas is showing. It does nothing while the
        /// content is in full screen, because centerControl is null then.
        /// </summary>
        private void RefreshUndoRestore()
        {
            // The update is marshalled to the UI thread. The source is picked by reference
            // comparison with the two canvas fields; the single canvas supplies its flags from its
            // Canvas, and the double canvas supplies them from the view model itself.
            Execute.OnUIThread(() =>
            {
                if (centerControl == _singleCanvasViewModel)
                {
                    drawToolControlContent.CanUndo = _singleCanvasViewModel.Canvas.CanUndo;
                    drawToolControlContent.CanRestore = _singleCanvasViewModel.Canvas.CanRestore;
                }
                else if (centerControl == _doubleCanvasViewModel)
                {
                    drawToolControlContent.CanUndo = _doubleCanvasViewModel.CanUndo;
                    drawToolControlContent.CanRestore = _doubleCanvasViewModel.CanRestore;
                }
            });
        }
        /// <summary>
        /// All four canvas events, from either canvas, end in the same refresh.
        /// </summary>
        private void CanvasViewModel_OnDrawCompleted()
        {
            RefreshUndoRestore();
        }

        private void CanvasViewModel_OnRestore()
        {
            RefreshUndoRestore();
        }

        private void CanvasViewModel_OnUndo()
        {
            RefreshUndoRestore();
        }
        private void CanvasViewModel_OnClear()
        {
            RefreshUndoRestore();
        }
        #endregion
    }
}
