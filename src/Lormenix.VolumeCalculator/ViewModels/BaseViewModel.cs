/*
 * Base view model with bindable IsBusy and Title; both setters go through SetProperty, so bindings
 * hear only real changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Lormenix.VolumeCalculator.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        private bool _isBusy;
        private string _title = string.Empty;

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        /// <summary>
        /// Raises PropertyChanged only when the value changes, then calls onChanged.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, Action onChanged = null,
            [CallerMemberName] string propertyName = "")
        {
            // Uses T's default equality, so for a reference type without its own Equals a new but
            // equal-looking instance still counts as a change.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            onChanged?.Invoke();
            // The true result lets a caller run extra work only when the value was actually
            // replaced.
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
