// Stand-in for the host's WPFCustomControls assembly (the ribbon spinner of 3ds Max), so that the
// panel builds and runs outside the host. It holds only what the panel calls.
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.Windows;

namespace WPFCustomControls
{
    /// <summary>
    /// A number in a text box. A typed value is taken on Enter or when the focus leaves, the up
    /// and down keys step by Scale, and the value stays between Min and Max. ValueChanged is
    /// raised whenever Value changes.
    /// </summary>
    public class MaxWpfRibbonSpinner : TextBox
    {
        private decimal value;

        public event EventHandler<EventArgs> ValueChanged;

        public RibbonItemResizeStyles ResizeStyle { get; set; }

        public decimal Min { get; set; }

        public decimal Max { get; set; }

        public decimal Scale { get; set; }

        public int Precision { get; set; }

        public bool ShowTextBox { get; set; }

        public bool IsToolTipEnabled { get; set; }

        public string MaxscriptCallback { get; set; }

        public decimal Value
        {
            get
            {
                return this.value;
            }
            set
            {
                decimal clamped = Math.Min(Max, Math.Max(Min, value));
                bool changed = clamped != this.value;
                this.value = clamped;
                Text = clamped.ToString("F" + Precision);
                if (changed && ValueChanged != null)
                {
                    ValueChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The host closes the edit's undo step here; outside it there is none.
        /// </summary>
        public void RunButtonUp(decimal value)
        {
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter) Commit();
            else if (e.Key == Key.Up) Value += Scale;
            else if (e.Key == Key.Down) Value -= Scale;
            else
            {
                base.OnPreviewKeyDown(e);
                return;
            }
            e.Handled = true;
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            Commit();
        }

        private void Commit()
        {
            decimal typed;
            Value = decimal.TryParse(Text, out typed) ? typed : this.value;
        }
    }
}
