/*
 * Dialog view model for adding or changing a username and password. The constructor copies an
 * existing login into its own DTO and marks the dialog as new when none is given. Usernames
 * containing a backslash or @ after the first character count as domain users, which disables the
 * password. DefaultAction receives the PasswordBox, validates the input, checks the minimum length
 * and stores the password only if the window reported a change.
 */
namespace Telrovik.Client.Business.Staff
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security;
    using System.Windows;
    using System.Windows.Controls;
    using Telrovik.BusinessObjects.Authentication;
    using Telrovik.BusinessObjects.Staff;
    using Telrovik.Client.Extensions;
    using Telrovik.Client.Presentation;
    using Telrovik.Client.Presentation.Windows;
    using Telrovik.Client.ServiceClient;
    using Microsoft.WindowsAPICodePack.Dialogs;
    using Fasterflect;

    [CorrespondingView(typeof(UsernamePasswordWindow))]
    class UsernamePassword : DialogViewModel
    {
        private bool passwordHasChanged;
        /// <summary>
        /// Fetched once from the service when the type is first used; a failure there surfaces as a
        /// TypeInitializationException.
        /// </summary>
        private static readonly PasswordRequirement requirements = Service.Instance.Client.GetPasswordRequirements();
        private LoginInformationDto loginInformation = new LoginInformationDto();

        public UsernamePassword(LoginInformationDto loginInformation = null)
        {
            // Maps the given DTO's properties onto the instance created by the field initializer,
            // which is the one the dialog edits.
            if (loginInformation != null)
                loginInformation.MapProperties(LoginInformation);
            IsNew = loginInformation == null;

            // Username edits change PasswordEnabled, so the binding is told to re-read it.
            LoginInformation.PropertyChanged += (_, args) =>
            {
                if(args.PropertyName == nameof(LoginInformationDto.Username))
                    this.OnPropertyChanged(nameof(PasswordEnabled));
            };
        }

        public LoginInformationDto LoginInformation
        {
            get => loginInformation;
            private set
            {
                if (loginInformation == value)
                    return;
                loginInformation = value;
                OnPropertyChanged(nameof(PasswordEnabled));
                OnPropertyChanged(nameof(LoginInformation));
            }
        }

        public bool IsNew { get; }

        public string Title => $"Benutzername und Passwort {(IsNew ? "hinzufügen" : "ändern")}";

        /// <summary>
        /// IndexOfAny must be above zero: "DOM\\anna" gives 3 and counts as domain, "\\anna" gives
        /// 0 and does not; a null username yields null, which compares as false.
        /// </summary>
        private bool IsDomainUser(string username) => username?.IndexOfAny(new[] { '\\', '@' }) > 0;
        public bool PasswordEnabled => !IsDomainUser(LoginInformation.Username);

        public bool PasswordHasChanged
        {
            get => passwordHasChanged;
            set
            {
                if (passwordHasChanged == value)
                    return;
                passwordHasChanged = value;
                this.OnPropertyChanged(nameof(UsernamePassword.PasswordHasChanged));
            }
        }

        /// <summary>
        /// The parameter must be the PasswordBox, because its SecurePassword is read directly here
        /// rather than through a binding.
        /// </summary>
        protected override void DefaultAction(object parameter)
        {
            PasswordBox passwordBox = (PasswordBox)parameter;
            bool isDomainUser = IsDomainUser(LoginInformation.Username);
            List<string> errors = new List<string>();
            if(string.IsNullOrWhiteSpace(LoginInformation.Username))
                errors.Add("Der Benutzername darf nicht leer sein.");
            // Domain users may leave the password empty.
            if(!isDomainUser && passwordBox.SecurePassword.Length == 0)
                errors.Add("Das Passwort darf nicht leer sein.");
            if(errors.Any())
            {
                this.ShowDialog(new TaskDialog()
                {
                    Caption = "Ungültige Eingaben",
                    Icon = TaskDialogStandardIcon.Error,
                    InstructionText = "Ungültige Eingaben",
                    Text = String.Join(Environment.NewLine, errors.Select(e => "● " + e))
                });
                return;
            }
            LoginInformation.IsDomainUser = isDomainUser;
            // If the box was not edited, the SecurePassword mapped in the constructor is kept.
            if(!LoginInformation.IsDomainUser && PasswordHasChanged)
            {
                if(!CheckRequirements(passwordBox.SecurePassword))
                    return;
                LoginInformation.SecurePassword = passwordBox.SecurePassword;
                // Frozen so the stored secure string cannot be modified afterwards.
                LoginInformation.SecurePassword.MakeReadOnly();
            }
            // Only reached when all checks pass; every failure returns early and leaves the dialog
            // open.
            this.DialogResult = true;
            this.CloseAction.Invoke();
        }

        /// <summary>
        /// Only the minimum length from the service requirements is enforced.
        /// </summary>
        private bool CheckRequirements(SecureString password)
        {
            if(password.Length < requirements.MinRequiredPasswordLength)
            {
                this.ShowDialog(new TaskDialog()
                {
                    Caption = "Passwort zu kurz",
                    InstructionText = "Das Passwort ist zu kurz",
                    Text = string.Format("Das Passwort muss mindestens {0} Stellen haben.", requirements.MinRequiredPasswordLength),
                    Icon = TaskDialogStandardIcon.Error
                });
                return false;
            }
            return true;
        }
    }
}
