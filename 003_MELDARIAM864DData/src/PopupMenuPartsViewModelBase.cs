/*
 * Serves as the base for popup menu view models over a data model: it holds the menu's item view
 * models and a subclass-supplied header. It exposes one command, shared by every item, whose
 * execute and can-execute checks go to the subclass's abstract methods with the item's parameter.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.Data
{
    public abstract class PopupMenuPartsViewModelBase : DataViewModelBase
    {
        private ObservableCollection<MenuItemViewModel> _ItemViewModels = new ObservableCollection<MenuItemViewModel>();
        
        public PopupMenuPartsViewModelBase(DataModelBase objData) : base(objData)
        {
        }


        public ObservableCollection<MenuItemViewModel> ItemViewModels
        {
            get { return _ItemViewModels; }
            set
            {
                // Replacing the collection raises ItemViewModels so bindings move to the new
                // instance; edits inside the collection are reported by ObservableCollection
                // itself.
                _ItemViewModels = value;
                OnPropertyChanged("ItemViewModels");
            }
        }
        public abstract string HeaderText { get; }

        private ICommand _MenuItemCommand;
        public ICommand MenuItemCommand
        {
            get
            {
                // Created on first read and reused afterwards, so every binding gets the same
                // command instance.
                if (_MenuItemCommand == null)
                {
                    _MenuItemCommand = new ComposableCommand(MenuItemCommandExecute, MenuItemCommandCanExecute);
                }
                return _MenuItemCommand;
            }
        }
        public abstract void MenuItemCommandExecute(object param);

        public abstract bool MenuItemCommandCanExecute(object parameter);
    }
}
