/*
 * Keeps a list of student tablet slots and a reference "subject" image for the lesson screen, and
 * tracks which of them are selected. It publishes a ListBoxSessionSelectedEventModel for each
 * selection change. Event-aggregator messages drive it: logins and logouts fill, add or remove
 * slots and re-sort them, screenshot refreshes set slot thumbnails, compare messages switch
 * between Single and Double mode, and distribute messages load the subject image. Clicks reach
 * Student_OnSelectionChanged only through each slot's Select, which is wired in
 * CreateStudentViewModel. Selection rules differ by mode: Single keeps one choice, and Double
 * allows at most two counting the subject.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Media;
using Caliburn.Micro;
using ZaldeTix.GroupTeaching.Converters;
using ZaldeTix.GroupTeaching.Manager;
using ZaldeTix.GroupTeaching.Models;
using ZaldeTix.GroupTeaching.Models.CommandModels;
using ZaldeTix.GroupTeaching.Models.Constants;
using ZaldeTix.GroupTeaching.Models.EventModels;
using ZaldeTix.GroupTeaching.Models.EventModels.DrawToolbar;
using ZaldeTix.GroupTeaching.Utilities;
using ZaldeTix.GroupTeaching.Utilities.Extensions;

namespace ZaldeTix.GroupTeaching.ViewModels
{
    /// <summary>
    /// 课程界面左侧列表2.0 视图模型
    /// </summary>
    public class SessionListViewModel : ViewAware,
        IHandle<PadScreenShotRefreshEventModel>,
        IHandle<StudentLoginStatusEventModel>,
        IHandle<AdditionCompareEventModel>,
        IHandle<ScreenDistributeSubjectEventModel>
    {
        /// <summary>
        /// Taken from the IoC container. It is used both to receive the four handled message types
        /// and to publish every selection change.
        /// </summary>
        private readonly IEventAggregator _event;

        public SessionListViewModel()
        {
            _event = IoC.Get<IEventAggregator>();
            // Subscribing registers this instance, so the Handle methods are called for each
            // published message of their types.
            _event.Subscribe(this);
        }

        /// <summary>
        /// Rebuilds the list as six empty placeholder slots, which ignore clicks because IsAttend
        /// is false, and then runs SubjectClick. In Single mode, which is Mode's default, that
        /// leaves the subject selected and announced. In Double mode it toggles the subject, so a
        /// subject that is already selected would end up deselected.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            Items.Clear();
            for (int i = 0; i < 6; i++)
            {
                Items.Add(CreateStudentViewModel());
            }

            SubjectClick();
        }

        #region 公共属性

        /// <summary>
        /// Recomputed after every login or logout as the number of slots with IsAttend true. Empty
        /// placeholders are not counted.
        /// </summary>
        private int totalCount;

        /// <summary>
        /// 共多少人
        /// </summary>
        public int TotalCount
        {
            get { return totalCount; }
            set
            {
                totalCount = value;
                NotifyOfPropertyChange(() => TotalCount);
            }
        }

        /// <summary>
        /// 传入默认模式，单选/多选
        /// </summary>
        public SelectionMode Mode { get; private set; }

        #endregion

        #region 内部实体

        /// <summary>
        /// 课程标准
        /// </summary>
        public class SubjectViewModel : PropertyChangedBase
        {
            private ImageSource image;

            public ImageSource Image
            {
                get { return image; }
                set
                {
                    image = value;
                    NotifyOfPropertyChange(() => Image);
                }
            }
        }

        /// <summary>
        /// 学生展示
        /// </summary>
        public class StudentViewModel : PropertyChangedBase
        {
            /// <summary>
            /// A slot is a placeholder until a login fills in Kid and Name and sets IsAttend. The
            /// message handlers find slots by matching Kid.
            /// </summary>
            private string name;
            private bool isSelected;
            private bool isAttend;
            private ImageSource image;

            /// <summary>
            /// WPF同层通讯
            /// </summary>
            public event System.Action<StudentViewModel> OnSelectionChanged;

            /// <summary>
            /// 学生姓名
            /// </summary>
            public string Name
            {
                get { return name; }
                set
                {
                    name = value;
                    NotifyOfPropertyChange(() => Name);
                }
            }

            /// <summary>
            /// UserId
            /// </summary>
            public string Kid { get; set; }

            /// <summary>
            /// 是否被选中
            /// </summary>
            public bool IsSelected
            {
                get { return isSelected; }
                set
                {
                    isSelected = value;
                    NotifyOfPropertyChange(() => IsSelected);
                }
            }

            /// <summary>
            /// 是否存在
            /// </summary>
            public bool IsAttend
            {
                get { return isAttend; }
                set
                {
                    isAttend = value;
                    NotifyOfPropertyChange(() => IsAttend);
                }
            }

            /// <summary>
            /// 控制展示
            /// </summary>
            public ImageSource Image
            {
                get { return image; }
                set
                {
                    image = value;
                    NotifyOfPropertyChange(() => Image);
                }
            }
            
            /// <summary>
            /// 点击选中事件
            /// </summary>
            public void Select()
            {
                // Clicks on empty placeholders are ignored. Otherwise the click is forwarded to
                // the handler attached in CreateStudentViewModel, and nothing happens when no
                // handler is attached.
                if (!IsAttend) 
                    return;

                if (OnSelectionChanged != null)
                {
                    OnSelectionChanged(this);
                }
            }
        }

        #endregion

        #region 绑定属性

        private SubjectViewModel subject = new SubjectViewModel();

        public SubjectViewModel Subject
        {
            get { return subject; }
            set
            {
                subject = value;
                NotifyOfPropertyChange(() => Subject);
            }
        }

        /// <summary>
        /// The handlers read through this field and change the list through Items. Both refer to
        /// the same collection unless the setter replaces it. BindableCollection raises change
        /// notifications for the bound view.
        /// </summary>
        private BindableCollection<StudentViewModel> items = new BindableCollection<StudentViewModel>();

        public BindableCollection<StudentViewModel> Items
        {
            get { return items; }
            set
            {
                items = value;
                NotifyOfPropertyChange(() => Items);
            }
        }

        /// <summary>
        /// True only when the last SetSubject call loaded an image.
        /// </summary>
        private bool hasSubject;

        public bool HasSubject
        {
            get { return hasSubject; }
            set
            {
                hasSubject = value;
                NotifyOfPropertyChange(() => HasSubject);
            }
        }

        private ImageSource subjectSource;

        public ImageSource SubjectSource
        {
            get { return subjectSource; }
            set
            {
                subjectSource = value;
                NotifyOfPropertyChange(() => SubjectSource);
            }
        }

        /// <summary>
        /// In Double mode a selected subject counts as one of the two allowed selections.
        /// </summary>
        private bool isSubjectSelected;

        public bool IsSubjectSelected
        {
            get { return isSubjectSelected; }
            set
            {
                isSubjectSelected = value;
                NotifyOfPropertyChange(() => IsSubjectSelected);
            }
        }
        #endregion

        #region EventsHandling

        #region 视图主动

        /// <summary>
        /// 点击课程标准
        /// 单选模式：取消学生设备画面选中，选中课程标准
        /// 双选模式：状态选中，学生设备缩略图可再添加1个
        /// </summary>
        public void SubjectClick()
        {
            // Single mode always ends with the subject selected. It deselects the first selected
            // student and publishes false for that student's Kid, then publishes true for the
            // subject, even when the subject was already selected. Double mode toggles the subject
            // instead. Selecting it is refused when two students are already selected. With one
            // student selected, the subject becomes the second selection.
            Execute.OnUIThread
                (
                    () =>
                    {
                        if (Mode == SelectionMode.Single)
                        {
                            var selected = items.FirstOrDefault(p => p.IsSelected);
                            if (selected != null)
                            {
                                selected.IsSelected = false;
                                _event.Publish(new ListBoxSessionSelectedEventModel(selected.Kid, selected.Name,false));
                            }

                            IsSubjectSelected = true;
                            _event.Publish(new ListBoxSessionSelectedEventModel(true));
                        }
                        else if (Mode == SelectionMode.Double)
                        {
                            if (IsSubjectSelected)
                            {
                                IsSubjectSelected = false;
                                _event.Publish(new ListBoxSessionSelectedEventModel(false));
                            }
                            else
                            {
                                var selectCount = items.Count(p => p.IsSelected);
                                if (selectCount >= 2)
                                {
                                    return;
                                }

                                IsSubjectSelected = true;
                                _event.Publish(new ListBoxSessionSelectedEventModel(true));
                            }
                        }
                    }
                );
        }

        #endregion

        #region 客户端事件
        /// <summary>
        /// PAD双端通讯，从设备端刷新缩略图
        /// </summary>
        /// <param name="message"></param>
        public void Handle(PadScreenShotRefreshEventModel message)
        {
            // The list work is marshalled to the UI thread because the collection is bound to the
            // view. The lock serialises calls to this handler.
            lock (this)
            {
                Execute.OnUIThread(() =>
                {
                    // Screenshots for a Kid that has no slot, because it never logged in or has
                    // already logged out, are dropped.
                    var item = items.FirstOrDefault(p => p.Kid == message.Kid);
                    if (item == null)
                    {
                        return;
                    }

                    // A failed conversion still stores null on the slot, which clears its
                    // thumbnail. It is logged together with the byte count, or with "false" when
                    // no bytes arrived.
                    item.Image = BitmapConverter.ByteArrayToBitmapImage(message.Image);
                    if (item.Image == null)
                    {
                        LoggerManager.LogInstance.Debug("缩虑图刷新异常:");
                        LoggerManager.LogInstance.Debug("Kid:" + message.Kid + ",Byte:" + (message.Image == null ? "false" : message.Image.Length.ToString()));
                    }
                });
            }
        }

        public void Handle(StudentLoginStatusEventModel message)
        {
            lock (this)
            {
                Execute.OnUIThread(
                    () =>
                    {
                        // A repeated login for a Kid that already has a slot is ignored. Otherwise
                        // the first empty slot is reused. When every slot is filled, a new one is
                        // appended. For example, a seventh login with six filled slots grows the
                        // list to seven.
                        if (message.IsLogin)
                        {
                            var exist = items.FirstOrDefault(p => p.Kid == message.Kid);
                            if (exist != null)
                            {
                                return;
                            }

                            var slot = items.FirstOrDefault(p => !p.IsAttend);
                            if (slot == null)
                            {
                                slot = CreateStudentViewModel();
                                Items.Add(slot);
                            }

                            slot.Kid = message.Kid;
                            slot.Name = message.Name;
                            slot.IsAttend = true;
                        }
                        else
                        {
                            var exist = items.FirstOrDefault(p => p.Kid == message.Kid);
                            if (exist != null)
                            {
                                // The removed slot leaves the list entirely. The placeholder step
                                // below restores the slot count only while the list is short. For
                                // example, removing from 6 leaves 5 and a placeholder brings it
                                // back to 6, while removing from 8 leaves 7 with no placeholder.
                                Items.Remove(exist);
                                // The selected student's tablet has gone. Selection falls back to
                                // the reference screen, which in Single mode also announces it. When
                                // it is already selected (Double mode), it stays so.
                                if (exist.IsSelected && !IsSubjectSelected)
                                {
                                    SubjectClick();
                                }
                            }

                            // A logout that removed a slot puts an empty placeholder in its place
                            // while fewer than seven slots remain, so a spurious logout adds none.
                            if (exist != null && Items.Count < 7)
                            {
                                Items.Add(CreateStudentViewModel());
                            }
                        }

                        // 更新学生数目
                        TotalCount = items.Count(p => p.IsAttend);

                        //变更排列顺序
                        var students =
                            items.OrderByDescending(p => p.IsAttend)
                                .ThenBy
                                (
                                    p => !string.IsNullOrWhiteSpace(p.Name)
                                        ? Convert.ToInt32(p.Name.Replace("第", "").Replace("组", ""))
                                        : int.MaxValue
                                )
                                .ToList();
                        // The sort puts attending slots first, then orders by the number left
                        // after stripping 第 and 组 from the name, so "第3组" sorts as 3. Blank names
                        // sort last through int.MaxValue. ToList materialises the order before
                        // Clear, so clearing does not empty the sorted result.
                        Items.Clear();
                        Items.AddRange(students);
                    }
                );
            }
        }

        /// <summary>
        /// Single mode makes the clicked student the only selection. It publishes false for the
        /// subject if selected and false for the first previously selected student, which can be
        /// the clicked student itself, followed by false then true. Double mode toggles the
        /// student. Example: subject selected plus one student gives 1 + 1 = 2, so the click is
        /// refused.
        /// </summary>
        private void Student_OnSelectionChanged(StudentViewModel student)
        {
            if (Mode == SelectionMode.Single)
            {
                // 取消课程标准选中状态
                if (IsSubjectSelected)
                {
                    IsSubjectSelected = false;
                    _event.Publish(new ListBoxSessionSelectedEventModel(false));
                }

                // 取消已选中的其他学生画面状态
                var selected = items.FirstOrDefault(p => p.IsSelected);
                if (selected != null)
                {
                    _event.Publish(new ListBoxSessionSelectedEventModel(selected.Kid, selected.Name, false));
                }

                foreach (var item in Items)
                {
                    item.IsSelected = false;
                }

                student.IsSelected = true;
                _event.Publish(new ListBoxSessionSelectedEventModel(student.Kid, student.Name, true));
            }
            else if (Mode == SelectionMode.Double)
            {
                if (student.IsSelected)
                {
                    student.IsSelected = false;
                    _event.Publish(new ListBoxSessionSelectedEventModel(student.Kid, student.Name, false));
                }
                else
                {
                    // 1. 如果课程标准被选中，其余的可添加一个
                    int subjectCtrl = IsSubjectSelected ? 1 : 0;

                    // 当前两个选项卡被选中，直接return
                    var selectCount = items.Count(p => p.IsSelected) + subjectCtrl;
                    if (selectCount >= 2)
                    {
                        return;
                    }

                    // student is known to be unselected here, so the toggle always selects it and
                    // publishes true.
                    student.IsSelected = !student.IsSelected;
                    _event.Publish(new ListBoxSessionSelectedEventModel(student.Kid, student.Name, student.IsSelected));
                }
            }
        }

        /// <summary>
        /// 刷新课程标准
        /// </summary>
        /// <param name="fileName"></param>
        public void SetSubject(string fileName)
        {
            // The image is loaded on the UI thread. When loading fails, HasSubject becomes false
            // but SubjectSource keeps the previous image.
            Execute.OnUIThread
                (
                    () =>
                    {
                        var render = ImageHelper.GetBitmap(fileName);

                        HasSubject = render != null;

                        if (render != null) { SubjectSource = render; }
                    }
                );
        }

        /// <summary>
        /// 初始化 SelectionMode
        /// </summary>
        /// <param name="mode"></param>
        public void SetSelectionMode(SelectionMode mode)
        {
            // Current selections are left as they are. The new mode takes effect on the next click
            // or switch.
            this.Mode = mode;
        }

       
        /// <summary>
        /// 切换默认选中状态
        /// </summary>
        public void SetSwitchDefaultSelected()
        {
            // Single mode deselects every selected student. For each one it sends a
            // MultiScreenFrameControl command through SessionManager, carrying that Kid with false
            // and 0, instead of publishing a selection event. SubjectClick then finds no student
            // selected and only publishes the subject as selected.
            if (Mode == SelectionMode.Single)
            {
                foreach (var item in items)
                {
                    if (item.IsSelected)
                    {
                        item.IsSelected = false;

                        var message = new PadBasicModel<ScreenFrameControlModel>(CommandNames.MultiScreenFrameControl, new ScreenFrameControlModel(item.Kid, false, 0));
                        SessionManager.Instance.SendMessage(CommandNames.MainCommand, message);
                    }
                }

                // 切换课程标准
                isSubjectSelected = false;
                // The field is cleared without a property notification. SubjectClick sets it back
                // to true through the property, which notifies the view.
                SubjectClick();
            }
            else if (Mode == SelectionMode.Double)
            {
                // 课程标准自动切换 为选中状态
                if (IsSubjectSelected)
                {
                    // Clearing the flag sends SubjectClick down its selecting branch, so the
                    // subject is selected again and true is republished. The count check passes
                    // because with the subject selected at most one student can be.
                    IsSubjectSelected = false;
                    SubjectClick();
                }
                else
                {
                    var selected = Items.FirstOrDefault(p => p.IsSelected);
                    if (selected == null)
                    {
                        return;
                    }
                    // Clearing the flag first makes Student_OnSelectionChanged treat the student as
                    // unselected. It re-selects that student and publishes true, provided the
                    // count limit allows it.
                    selected.IsSelected = false;
                    Student_OnSelectionChanged(selected);
                }
            }
        }

        /// <summary>
        /// Every slot must come from here so that clicks on it reach Student_OnSelectionChanged.
        /// </summary>
        private StudentViewModel CreateStudentViewModel()
        {
            StudentViewModel newOne = new StudentViewModel();
            // Each slot holds a reference to this handler. Removing a slot from Items does not
            // detach it.
            newOne.OnSelectionChanged += Student_OnSelectionChanged;

            return newOne;
        }

        #endregion

        #region 双选相关
        /// <summary>
        /// 选择 授课比较
        /// </summary>
        /// <param name="message"></param>
        public void Handle(AdditionCompareEventModel message)
        {
            // Comparing switches to Double mode and anything else to Single. Existing selections
            // carry over unchanged.
            this.SetSelectionMode(message.IsComparing ? SelectionMode.Double : SelectionMode.Single);
        }
        #endregion

        #region 常量内容
        /// <summary>
        /// Single is the enum's default value, so Mode starts as Single until SetSelectionMode is
        /// called.
        /// </summary>
        public enum SelectionMode
        {
            Single,
            Double
        }
        #endregion
        #endregion

        public void Handle(ScreenDistributeSubjectEventModel message)
        {
            // Forwards the distributed file name to SetSubject, which loads it on the UI thread.
            SetSubject(message.FileName);
        }
    }
}
