/*
 * View models for the permissions of one permissioned object. PermissionedObjectViewModel wraps
 * one PermissionViewModel per permission and relays their change events to its own subscribers. It
 * reads PermissionedObject from the first permission only.
 * PermissionedObjectsExtendedPermissionItem maps a single ExtendedPermission flag of a permission
 * to a checkbox. The checkbox has two states for group permissions and three for person
 * permissions, where null stands for a deny.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Permissions;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation;

namespace Telrovik.Client.Business.Staff.PermissionedObjects
{
    class PermissionedObjectViewModel : ViewModel
    {
        private readonly ExtendedPermission availableExtendedPermissions;

        public PermissionedObjectViewModel(IEnumerable<StaffPermissionDto> permissions, ExtendedPermission availableExtendedPermissions)
        {
            this.availableExtendedPermissions = availableExtendedPermissions;
            Permissions = permissions;
            CreatePermissionItems();
        }

        public override bool HasErrors => false;

        private IEnumerable<StaffPermissionDto> Permissions { get; }

        /// <summary>
        /// First throws on an empty sequence, so the permissions passed in must not be empty when
        /// this is read.
        /// </summary>
        public BusinessBaseObjectListDto PermissionedObject => Permissions.First().PermissionedObject;

        private ObservableCollection<PermissionViewModel> permissionItems = new ObservableCollection<PermissionViewModel>();
        public ObservableCollection<PermissionViewModel> PermissionItems
        {
            get => permissionItems;
            set
            {
                if (Equals(permissionItems, value)) return;
                permissionItems = value;
                OnPropertyChanged();
            }
        }

        private void CreatePermissionItems()
        {
            foreach (var permission in Permissions)
            {
                var permissionItem = new PermissionViewModel(permission, availableExtendedPermissions);
                permissionItem.IsChangedEvent += OnIsChanged;
                PermissionItems.Add(permissionItem);
            }
        }

        private void OnIsChanged(object sender, System.EventArgs e)
        {
            // The original PermissionViewModel is passed on as sender, not this object.
            IsChangedEvent?.Invoke(sender, e);
        }

        public event System.EventHandler IsChangedEvent;
    }
    
    class PermissionedObjectsExtendedPermissionItem : ViewModel
    {

        public PermissionedObjectsExtendedPermissionItem(ExtendedPermission extendedPermission, StaffPermissionDto permission, bool isEnabled)
        {
            ExtendedPermission = extendedPermission;
            Name = System.Enum.GetName(typeof(ExtendedPermission), extendedPermission);
            var display = extendedPermission.GetDisplay();
            // Uses the display attribute's name when it is not blank. Otherwise it uses the text
            // after the last dot of Name, or all of Name if there is no dot.
            DisplayName = display != null && !string.IsNullOrWhiteSpace(display.Name)
                ? display.Name
                : Name.Split('.').Last();
            Description = display?.Description;
            Permission = permission;
            IsEnabled = isEnabled;
        }

        public override bool HasErrors => false;
        public StaffPermissionDto Permission { get; }
        public ExtendedPermission ExtendedPermission { get; }
        public string Name { get; }
        public string DisplayName { get; }
        public string Description { get; }
        public bool IsEnabled { get; }

        public bool? IsChecked
        {
            get
            {
                // A person permission with a responsible type always shows as checked, whatever
                // its flags are.
                if (IsResponsible) return true;
                bool? returnVal = false;
                if (Permission.ExtendedPermissions.HasFlag(ExtendedPermission))
                {
                    returnVal = true;
                }

                // A deny overrides a grant: with the flag in both ExtendedPermissions and
                // DeniedExtendedPermissions, the result is null.
                if (Permission is PersonPermissionDto personPermission)
                {
                    if (personPermission.DeniedExtendedPermissions.HasFlag(ExtendedPermission))
                    {
                        returnVal = null;
                    }
                }

                return returnVal;
            }
            set
            {
                // Assigning the current value changes nothing and raises no notification.
                if (IsChecked == value) return;
                if (value == true) Permission.ExtendedPermissions |= ExtendedPermission;

                else if (value == false)
                {
                    // Unchecking clears both the deny and the grant flag, so a denied flag goes
                    // back to plain unset (null to false).
                    if (Permission is PersonPermissionDto pp)
                    {
                        pp.DeniedExtendedPermissions &= ~ExtendedPermission;
                    }
                    Permission.ExtendedPermissions &= ~ExtendedPermission;
                }
                else
                {
                    // Null sets a deny and drops any grant. On a group permission this branch
                    // changes no flags but still raises the notification.
                    if (Permission is PersonPermissionDto pp)
                    {
                        pp.ExtendedPermissions &= ~ExtendedPermission;
                        pp.DeniedExtendedPermissions |= ExtendedPermission;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Only person permissions can carry a deny, so only they offer the indeterminate state.
        /// </summary>
        public bool IsThreeState => Permission is PersonPermissionDto;

        private bool IsResponsible => (Permission as PersonPermissionDto)?.ResponsiblePermissionType != null;
    }
}
