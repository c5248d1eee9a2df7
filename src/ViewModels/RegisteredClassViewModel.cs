/*
 * A bindable description of a registered type: its display name, its group and its place within
 * the group and among groups, for building grouped and ordered lists.
 */
using System;
using System.ComponentModel;

namespace FileJuggler.ViewModels
{
    public class RegisteredClassViewModel: INotifyPropertyChanged
    {
        public RegisteredClassViewModel(Type type, string name, int groupOrder, string @group, int order)
        {
            Type = type;
            Name = name;
            GroupOrder = groupOrder;
            Group = group;
            Order = order;
        }

        /// <summary>
        /// This overload leaves GroupOrder at 0, so a caller that needs another group position sets
        /// it afterwards.
        /// </summary>
        public RegisteredClassViewModel(Type type, string name, string @group, int order = 0)
        {
            Type = type;
            Name = name;
            Group = @group;
            Order = order;
        }

        public string Group { get; protected set; }

        public string Name { get; protected set; }

        public int GroupOrder { get; set; }

        public int Order { get; protected set; }

        public Type Type { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Derived classes raise notifications through this method; the properties declared
            // here raise none when set.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
