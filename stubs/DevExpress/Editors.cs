// A plain stand-in for DevExpress WPF (editors); written from this program's calls.
using System;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public class EditValueChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);

    /// <summary>
    /// A text box whose text is its edit value.
    /// </summary>
    public class TextEdit : TextBox
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(nameof(EditValue), typeof(object), typeof(TextEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((TextEdit)d).Text = e.NewValue?.ToString() ?? string.Empty));

        public event EditValueChangedEventHandler EditValueChanged;

        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            EditValue = Text;
            EditValueChanged?.Invoke(this, new EditValueChangedEventArgs());
        }
    }

    public class PasswordBoxEdit : TextEdit
    {
        public string Password
        {
            get { return Text; }
        }
    }

    /// <summary>
    /// A text edit whose text is read as a date.
    /// </summary>
    public class DateEdit : TextEdit
    {
        public string Mask { get; set; }
        public bool MaskUseAsDisplayFormat { get; set; }
        public string DisplayFormatString { get; set; }

        public DateTime DateTime
        {
            get { return DateTime.TryParse(Text, out var value) ? value : DateTime.MinValue; }
        }
    }

    /// <summary>
    /// A combo box whose text can be typed unless IsTextEditable is off. Its Items stand apart
    /// from its ItemsSource: clearing them also drops the source, which callers then set anew.
    /// </summary>
    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit()
        {
            IsEditable = true;
        }

        public event EditValueChangedEventHandler EditValueChanged;

        public new ComboBoxEditItems Items => new ComboBoxEditItems(this);

        internal ItemCollection BaseItems => base.Items;

        public bool IsTextEditable
        {
            get { return IsEditable; }
            set { IsEditable = value; }
        }

        public string DisplayMember
        {
            get { return DisplayMemberPath; }
            set { DisplayMemberPath = value; }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            EditValueChanged?.Invoke(this, new EditValueChangedEventArgs());
        }
    }

    public class ComboBoxEditItems
    {
        private readonly ComboBoxEdit _owner;

        internal ComboBoxEditItems(ComboBoxEdit owner)
        {
            _owner = owner;
        }

        public int Count => _owner.BaseItems.Count;

        public void Add(object item)
        {
            _owner.BaseItems.Add(item);
        }

        public void Clear()
        {
            _owner.ItemsSource = null;
            _owner.BaseItems.Clear();
        }
    }

    public class CheckEdit : CheckBox
    {
        public event EditValueChangedEventHandler EditValueChanged;

        protected override void OnToggle()
        {
            base.OnToggle();
            EditValueChanged?.Invoke(this, new EditValueChangedEventArgs());
        }
    }
}

namespace DevExpress.Xpf.Editors.Settings
{
    public abstract class BaseEditSettings : FrameworkContentElement
    {
    }

    /// <summary>
    /// The combo box of a grid column's cells: the rows it offers, the member it shows and the
    /// member it writes into the cell.
    /// </summary>
    public class ComboBoxEditSettings : BaseEditSettings
    {
        public object ItemsSource { get; set; }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
    }
}
