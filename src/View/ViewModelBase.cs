using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SettingExport.View
{
    /// <summary>
    /// Tells bound controls when a property of the view model changes.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // An equal value raises nothing, so bindings are not refreshed for no change.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }

            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
