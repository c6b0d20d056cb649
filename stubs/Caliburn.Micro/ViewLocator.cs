// Stand-in for Caliburn.Micro 3 (the registry does not serve it): finds a model's view by name and binds it by x:Name.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Caliburn.Micro
{
    public static class ViewLocator
    {
        /// <summary>
        /// ...ViewModels.X.FooViewModel -> ...Views.X.FooView, else the view of the nearest base type. A view kept
        /// by the model is reused once it has no parent: a host that still shows it lets it go, so the view and its
        /// content move with the model between windows.
        /// </summary>
        public static UIElement LocateForModel(object model)
        {
            if (model is UIElement element) return element;
            var aware = model as ViewAware;
            var cached = aware?.GetView() as FrameworkElement;
            if (cached != null && !(cached is Window))
            {
                if (cached.Parent is ContentControl host)
                    host.Content = null;
                (VisualTreeHelper.GetParent(cached) as UIElement)?.UpdateLayout();
            }
            if (cached != null && (cached is Window || (cached.Parent == null && VisualTreeHelper.GetParent(cached) == null)))
                return cached;

            var view = CreateView(model.GetType());
            if (view == null)
                return new TextBlock { Text = "Cannot find view for " + model.GetType() };
            view.DataContext = model;
            Bind(view, model);
            if (aware != null)
            {
                aware.AttachView(view);
                view.Loaded += (s, e) => aware.ViewLoaded(view);
                if (view is Window window)
                    window.Closed += (s, e) => aware.AttachView(null);
            }
            return view;
        }

        private static FrameworkElement CreateView(Type modelType)
        {
            for (var type = modelType; type != null && type != typeof(object); type = type.BaseType)
            {
                var name = type.FullName.Replace(".ViewModels.", ".Views.");
                if (!name.EndsWith("ViewModel")) continue;
                var viewType = type.Assembly.GetType(name.Substring(0, name.Length - "Model".Length));
                if (viewType != null)
                    return (FrameworkElement)Activator.CreateInstance(viewType);
            }
            return null;
        }

        /// <summary>
        /// A named ContentControl shows the view of the model's property of that name; a named element whose
        /// name is a public parameterless method calls it on its default event.
        /// </summary>
        private static void Bind(FrameworkElement view, object model)
        {
            var flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
            foreach (var element in NamedElements(view))
            {
                var property = model.GetType().GetProperty(element.Name, flags);
                if (property != null && element.GetType() == typeof(ContentControl))
                {
                    element.SetBinding(View.ModelProperty, new Binding(property.Name));
                    continue;
                }
                var method = model.GetType().GetMethod(element.Name, flags, null, Type.EmptyTypes, null);
                if (method != null)
                    Message.SetAttach(element, method.Name);
            }
        }

        private static IEnumerable<FrameworkElement> NamedElements(DependencyObject parent)
        {
            foreach (var child in LogicalTreeHelper.GetChildren(parent))
            {
                if (!(child is FrameworkElement element)) continue;
                if (!string.IsNullOrEmpty(element.Name))
                    yield return element;
                foreach (var inner in NamedElements(element))
                    yield return inner;
            }
        }
    }

    public static class View
    {
        /// <summary>
        /// Set on a ContentControl, shows the located view of the model it is given.
        /// </summary>
        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.RegisterAttached("Model", typeof(object), typeof(View), new PropertyMetadata(null, OnModelChanged));

        public static object GetModel(DependencyObject d)
        {
            return d.GetValue(ModelProperty);
        }

        public static void SetModel(DependencyObject d, object value)
        {
            d.SetValue(ModelProperty, value);
        }

        private static void OnModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var host = (ContentControl)d;
            if (host.Content != null)
            {
                // Lets the old view leave this host at once, so another window can take it.
                host.Content = null;
                host.UpdateLayout();
            }
            host.Content = e.NewValue == null ? null : ViewLocator.LocateForModel(e.NewValue);
        }
    }

    public static class Message
    {
        /// <summary>
        /// Calls the named parameterless method of the element's DataContext on the element's default event.
        /// </summary>
        public static readonly DependencyProperty AttachProperty =
            DependencyProperty.RegisterAttached("Attach", typeof(string), typeof(Message), new PropertyMetadata(null, OnAttachChanged));

        public static string GetAttach(DependencyObject d)
        {
            return (string)d.GetValue(AttachProperty);
        }

        public static void SetAttach(DependencyObject d, string value)
        {
            d.SetValue(AttachProperty, value);
        }

        private static void OnAttachChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != null) return;
            if (d is ButtonBase button)
                button.Click += (s, args) => { if (args.OriginalSource == s) Invoke(button); };
            else if (d is Selector selector)
                selector.SelectionChanged += (s, args) => { if (args.OriginalSource == s) Invoke(selector); };
            else if (d is UIElement element)
                element.MouseLeftButtonUp += (s, args) => Invoke((FrameworkElement)element);
        }

        private static void Invoke(DependencyObject element)
        {
            var target = (element as FrameworkElement)?.DataContext;
            var name = GetAttach(element);
            if (target == null || name == null) return;
            target.GetType().GetMethod(name, Type.EmptyTypes)?.Invoke(target, null);
        }
    }
}
