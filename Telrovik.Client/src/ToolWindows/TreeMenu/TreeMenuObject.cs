/*
 * Represents one entry of the main tree menu, built either from an openable type's
 * TreeMenuItemAttribute or from an explicit type, header and identifier. Visibility combines
 * several checks: the type, the current person's function permission, module licensing, the item's
 * own or its children's visibility, and an optional visibility provider whose answer is cached
 * until the user changes. Its Command calls OpenAsync. With a true parameter, OpenAsync creates
 * the IOpenable instance and opens it; otherwise it brings an open document of the type to the
 * front. Fault errors raised while opening go to OpenError listeners and are rethrown unless a
 * listener marks them handled.
 */
namespace Telrovik.Client.ToolWindows.TreeMenu
{
    using System;
    using System.Linq;
    using System.Reflection;
    using System.ServiceModel;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Telrovik.BusinessObjects.Staff;
    using Telrovik.Client.Business.Extensions;
    using Telrovik.Client.Common;
    using Telrovik.Client.Presentation;
    using Telrovik.Shared;
    using Microsoft.WindowsAPICodePack.Dialogs;

    internal class TreeMenuObject : TreeMenuItem, IFavouritesDragAndDropItem
    {
        /// <summary>
        /// Cached answer of the additional visibility provider; null means it has not been asked
        /// yet, and OnUserChanged clears it.
        /// </summary>
        private bool? visibleByProviderValue;
        private Type type;
        private TreeMenuItemAttribute data;
        /// <summary>
        /// Function the current person must satisfy to see the entry; null when the attribute gives
        /// 0 or the protected constructor is used.
        /// </summary>
        private readonly Function? function;

        /// <summary>
        /// Leaves Data and RequiredModule unset, so no module check applies and the provider part
        /// of IsVisible defaults to true.
        /// </summary>
        protected TreeMenuObject(Type type, string header, string identifier)
            : this()
        {
            this.Type = type;
            this.Header = header;
            this.Identifier = identifier;
            this.function = null;
        }

        /// <summary>
        /// Erzeugt ein Objekt aus einem Typen, der von <see cref="IOpenable" /> erbt und <see cref="TreeMenuItemAttribute" /> erfüllt.
        /// </summary>
        public TreeMenuObject(Type type)
            : this()
        {
            this.Type = type;
            this.Data = type.GetCustomAttribute<TreeMenuItemAttribute>();
            this.RequiredModule = type.GetCustomAttribute<RequiredModuleAttribute>()?.Module;
            this.Header = this.Data.Name;
            // Example: a Path of X and Y with Name Z gives the identifier X.Y.Z, under which the
            // view model also stores and restores the expanded state.
            this.Identifier = string.Join(".", this.Data.Path) + "." + this.Header;
            this.function = GetFunction(this.Data.RequiredFunction);
        }

        private static Function? GetFunction(uint value)
            => value != 0 ? new Function(value) : null;

        public TreeMenuObject()
        {
            // Every other constructor chains here, so each item gets a command that cannot run
            // while the item is in edit mode.
            Command = new RelayCommand(Open, _ => !IsInEditMode);
        }

        /// <summary>
        /// Gets or sets the view model type.
        /// </summary>
        public Type Type
        {
            get => this.type;
            set
            {
                if (this.type == value)
                {
                    return;
                }

                this.type = value;
                // IsVisible is raised too because it is false while Type is null.
                this.OnPropertyChanged(nameof(this.IsVisible));
                this.OnPropertyChanged(nameof(this.Type));
            }
        }

        internal TreeMenuItemAttribute Data
        {
            get => this.data;
            set
            {
                if (Equals(this.data, value))
                {
                    return;
                }
                this.data = value;
                // Both visibility properties read Data, so their bindings are refreshed along with
                // Data itself.
                this.OnPropertyChanged(nameof(this.IsVisibleByProvider));
                this.OnPropertyChanged(nameof(this.IsVisible));
                this.OnPropertyChanged(nameof(this.Data));
            }
        }

        /// <summary>
        /// Gibt das benötigte Modul zurück, falls vorhanden.
        /// </summary>
        public LicenseModule? RequiredModule { get; }

        public Function? RequiredFunction
            => this.function;

        public override string Identifier { get; }

        /// <summary>
        /// An entry is shown only if every condition holds; an entry hidden by the base class is
        /// still shown when any child is visible.
        /// </summary>
        public override bool IsVisible =>
            this.Type != null &&
            this.IsFunctionPermissioned &&
            (!this.RequiredModule.HasValue ||
             GlobalResources.IsModuleLicensed(GlobalResources.LicensedModules, this.RequiredModule.Value)) &&
            (base.IsVisible || this.Children.Any(c => c.IsVisible)) &&
            this.IsVisibleByProvider;

        /// <summary>
        /// No required function means permitted; with one, having no current person counts as not
        /// permitted.
        /// </summary>
        private bool IsFunctionPermissioned
            => this.RequiredFunction is not { } function || GlobalResources.CurrentPerson?.SatisfiesFunction(function) == true;

        private bool IsVisibleByProvider
        {
            get
            {
                if (!this.visibleByProviderValue.HasValue)
                {
                    // Data is null for items from the protected constructor; missing data or a
                    // missing provider counts as visible.
                    this.visibleByProviderValue = this.Data?.AdditionalVisibilityProvider?.IsVisible ?? true;
                }
                return this.visibleByProviderValue.Value;
            }
        }

        protected override void OnUserChanged()
        {
            // Dropping the cache makes the next read of IsVisibleByProvider ask the provider again
            // for the new user.
            this.visibleByProviderValue = null;
            base.OnUserChanged();
        }

        public override bool SetVisibleIfContainsString(string containedString)
        {
            // When the item itself does not match, the search goes on into the children and
            // IsVisible is raised because it depends on them; the return value includes the
            // children's visibility.
            if (!base.SetVisibleIfContainsString(containedString))
            {
                foreach (var childItem in this.Children)
                {
                    childItem.SetVisibleIfContainsString(containedString);
                }

                this.OnPropertyChanged(nameof(this.IsVisible));
            }

            return IsVisible;
        }

        public ICommand Command { get; }

        internal event OpenErrorEventHandler OpenError;
        internal delegate void OpenErrorEventHandler(TreeMenuItem sender, TreeMenuItemOpenErrorArgs e);

        /// <summary>
        /// RelayCommand takes a synchronous action, so this wrapper starts OpenAsync without
        /// handing its task back.
        /// </summary>
        private async void Open(object parameter)
        {
            await this.OpenAsync(parameter);
        }

        /// <summary>
        /// Erzeugt das <see cref="IOpenable" />-Objekt und öffnet es.
        /// </summary>
        /// <param name="parameter">Ob das Objekt geöffnet werden soll.</param>
        /// <returns>Aufgabe.</returns>
        public virtual async Task OpenAsync(object parameter)
        {
            // Example: true, or a string such as True or true (bool.TryParse ignores case), opens
            // the item; false, null or any other value counts as a single click.
            if ((parameter is bool value ||
                (parameter is string stringValue && bool.TryParse(stringValue, out value))) && value)
            {
                IOpenable openable = null;

                try
                {
                    if (!await SafeExecutor.ExecuteAsync(
                        async () =>
                        {
                            // Disposes an instance left from an earlier run of this delegate, if
                            // any, before a new one is created.
                            DisposeIfPossible(openable);
                            openable = this.GetOpenable();
                            await openable.Open();
                        }))
                    {
                        // A false result from SafeExecutor means opening did not succeed, so the
                        // created instance is released.
                        DisposeIfPossible(openable);
                    }
                }
                catch (TargetInvocationException tex) when (tex.InnerException is FaultException fex)
                {
                    // Activator.CreateInstance wraps constructor exceptions in
                    // TargetInvocationException, so a fault raised while constructing the openable
                    // is caught here and treated like a direct one.
                    DisposeIfPossible(openable);
                    var args = new TreeMenuItemOpenErrorArgs(fex);
                    this.OpenError?.Invoke(this, args);
                    if (!args.Handled)
                    {
                        // The bare throw keeps the original stack trace; it runs only when no
                        // listener set Handled.
                        throw;
                    }
                }
                catch (FaultException fex)
                {
                    DisposeIfPossible(openable);
                    var args = new TreeMenuItemOpenErrorArgs(fex);
                    this.OpenError?.Invoke(this, args);
                    if (!args.Handled)
                    {
                        throw;
                    }
                }
            }
            else
            {
                this.OnSingleClick();
            }
        }

        protected virtual IOpenable GetOpenable()
        {
            // Needs a public parameterless constructor on Type; the cast fails for a type that is
            // not IOpenable.
            return (IOpenable)Activator.CreateInstance(this.Type);
        }

        protected virtual void OnSingleClick()
        {
            // Only document view model types can be brought forward; other types ignore the single
            // click.
            if (typeof(DocumentViewModel).IsAssignableFrom(this.Type))
            {
                DockingManagerViewModel.Instance.BringToFront(this.Type);
            }
        }

        internal static void DisposeIfPossible(IOpenable openable)
        {
            // A null instance fails the pattern test, so calling this before anything was created
            // does nothing.
            if (openable is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
    }
}
