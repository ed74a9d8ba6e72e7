/*
 * Loads the permissions a person or group holds, groups them per object into rows, and lets the
 * user add objects, edit direct permissions and remove them before saving. TPermission picks the
 * service calls and the DTO type created for new rows. Each row's IsChangedEvent sets IsChanged,
 * which enables Save, and a successful save reloads everything, which resets IsChanged. AddItem
 * and ClearItems keep the event subscriptions paired with the rows in Items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Permissions;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.Common;
using Telrovik.Client.ServiceClient;

namespace Telrovik.Client.Business.Staff.PermissionedObjects
{
    /// <summary>
    /// The objects a person (TPermission = PersonPermissionDto) or a group (GroupPermissionDto) has
    /// permissions on. Direct permissions can be added, changed and removed; the others are shown.
    /// </summary>
    [CorrespondingView(typeof(PermissionedObjects))]
    [HelpPage("Berechtigte_Objekte")]
    class PermissionedObjectsViewModel<TPermission> : EditorViewModel, IDisposable
        where TPermission : StaffPermissionDto, new()
    {
        /// <summary>
        /// Last loaded result; null until Load has run, which keeps AvailableObjects empty.
        /// </summary>
        private PermissionedObjectsDto permissionedObjectsDto;

        public PermissionedObjectsViewModel(MinimalDto principal)
        {
            Principal = principal ?? throw new ArgumentNullException(nameof(principal));
            // Save is enabled only while IsChanged is set.
            SaveCommand = new UICommand("Speichern", "SaveIcon", new KeyGesture(Key.S, ModifierKeys.Control), _ => AcceptChanges(), _ => CanSave);
            // Refresh reloads from the service and drops unsaved edits, since Load rebuilds every
            // row.
            RefreshCommand = new UICommand("Aktualisiere_n", "RefreshIcon", new KeyGesture(Key.F5), async _ => await Load());
            // Both commands take their target as the parameter and are enabled only for the
            // matching type.
            AddCommand = new RelayCommand(o => Add(o as BusinessBaseObjectListDto), o => o is BusinessBaseObjectListDto);
            RemoveCommand = new RelayCommand(o => Remove(o as PermissionedObjectViewModel), o => o is PermissionedObjectViewModel);
        }

        /// <summary>
        /// The person or group whose permissions are shown.
        /// </summary>
        public MinimalDto Principal { get; }

        public override string Title => "Berechtigte Objekte";

        public override string Subtitle => Principal.ToString();

        public override object Icon => "PermissionIcon";

        public override bool CanSave => IsChanged;

        public ObservableCollection<PermissionedObjectViewModel> Items { get; } = new ObservableCollection<PermissionedObjectViewModel>();

        /// <summary>
        /// All objects a permission can be given on.
        /// </summary>
        public IEnumerable<BusinessBaseObjectListDto> AvailableObjects => permissionedObjectsDto == null
            ? Enumerable.Empty<BusinessBaseObjectListDto>()
            : new IEnumerable<BusinessBaseObjectListDto>[] { permissionedObjectsDto.Kostenarten, permissionedObjectsDto.Kostenstellen, permissionedObjectsDto.Kostenträger, permissionedObjectsDto.Projekte }
                .Where(l => l != null)
                .SelectMany(l => l);

        public ICommand AddCommand { get; }

        public ICommand RemoveCommand { get; }

        /// <summary>
        /// Decides between the person and the group service calls in Load and AcceptChanges.
        /// </summary>
        private bool IsPerson => typeof(TPermission) == typeof(PersonPermissionDto);

        public override async Task Load()
        {
            permissionedObjectsDto = IsPerson
                ? await Service.Instance.Client.GetPermissionedObjectsForPersonAsync(Principal.Id)
                : await Service.Instance.Client.GetPermissionedObjectsForGroupAsync(Principal.Id);

            ClearItems();
            // Permissions on the same object, by the equality of PermissionedObject, share one
            // row; a null StaffPermissions list leaves no rows.
            foreach (var permissions in (permissionedObjectsDto.StaffPermissions ?? Enumerable.Empty<StaffPermissionDto>()).GroupBy(p => p.PermissionedObject))
                AddItem(permissions);

            OnPropertyChanged(nameof(AvailableObjects));
            // Reset after the rows are rebuilt, so edits made before the reload no longer count.
            IsChanged = false;
        }

        /// <summary>
        /// Read from the ExtendedPermissionsAttribute on the object's runtime type; a null object
        /// or a type without the attribute offers None.
        /// </summary>
        private static ExtendedPermission GetAvailableExtendedPermissions(BusinessBaseObjectListDto obj)
            => obj?.GetType().GetCustomAttribute<ExtendedPermissionsAttribute>()?.ExtendedPermissions ?? ExtendedPermission.None;

        private void AddItem(IEnumerable<StaffPermissionDto> permissions)
        {
            // The first permission's object stands for the whole group, as all permissions of a
            // row share it.
            var item = new PermissionedObjectViewModel(permissions.ToArray(), GetAvailableExtendedPermissions(permissions.First().PermissionedObject));
            item.IsChangedEvent += OnItemChanged;
            Items.Add(item);
        }

        private void ClearItems()
        {
            // Unsubscribing keeps discarded rows from setting IsChanged.
            foreach (var item in Items)
                item.IsChangedEvent -= OnItemChanged;
            Items.Clear();
        }

        private void OnItemChanged(object sender, EventArgs e) => IsChanged = true;

        private void Add(BusinessBaseObjectListDto obj)
        {
            // An object that already has a row is not added twice.
            if (obj == null || Items.Any(i => Equals(i.PermissionedObject, obj)))
                return;

            // A new permission is direct, Personal for a person and Group for a group, so its row
            // can be edited.
            var permission = new TPermission { PermissionedObject = obj };
            if (permission is PersonPermissionDto personPermission)
            {
                personPermission.Person = Principal as PersonListDto;
                personPermission.ACLPermissionType = ACLPermissionType.Personal;
            }
            else if (permission is GroupPermissionDto groupPermission)
            {
                groupPermission.Group = Principal as GroupListDto;
                groupPermission.ACLPermissionType = GroupACLPermissionType.Group;
            }

            AddItem(new StaffPermissionDto[] { permission });
            IsChanged = true;
        }

        /// <summary>
        /// Removes the direct permissions on the object; permissions through groups or
        /// responsibilities stay.
        /// </summary>
        private void Remove(PermissionedObjectViewModel item)
        {
            if (item == null)
                return;

            // Only the read-only permissions survive; if any exist, they come back as a new row at
            // the end of the list.
            var remaining = item.PermissionItems.Where(p => !p.IsEditable).Select(p => p.Permission).ToArray();
            item.IsChangedEvent -= OnItemChanged;
            Items.Remove(item);
            if (remaining.Any())
                AddItem(remaining);
            IsChanged = true;
        }

        public override async void AcceptChanges()
        {
            // Only the direct permissions of all rows are sent, so an object removed by Remove is
            // absent from this set.
            var permissions = Items.SelectMany(i => i.PermissionItems).Where(p => p.IsEditable).Select(p => p.Permission).ToArray();
            // A false result returns without reloading, so the unsaved edits stay on screen.
            if (!await SafeExecutor.ExecuteAsync(async () =>
            {
                using (new WaitCursor())
                {
                    if (IsPerson)
                        await Service.Instance.Client.SavePermissionedObjectsForPersonAsync(permissions.OfType<PersonPermissionDto>(), Principal.Id);
                    else
                        await Service.Instance.Client.SavePermissionedObjectsForGroupAsync(permissions.OfType<GroupPermissionDto>(), Principal.Id);
                }
            }))
            {
                return;
            }

            // Reloading rebuilds the rows from the saved state and clears IsChanged.
            await Load();
        }

        public void Dispose()
        {
            // Each row's IsChangedEvent holds a handler of this view model; clearing removes that
            // handler from every row.
            ClearItems();
        }
    }
}
