/*
 * Wraps an ExpanderState as a group header for the editor. It copies the group name and the
 * expanded flag from the state, and writes later expand and collapse changes back into that same
 * state object. It also carries an optional message together with a flag for showing it.
 */
using System.ComponentModel.DataAnnotations;
using Telrovik.BusinessObjects.Attributes;
using Telrovik.BusinessObjects.Extensions;
using Telrovik.Client.Extensions;

namespace Telrovik.Client.Presentation.Editor.ControlItems
{
				internal class ExpanderItem : GroupItem
				{
								public ExpanderItem(ExpanderState expanderItem, string message = null, bool showMessage = false)
								{
												Header = expanderItem.GroupName;
												// Sets the field directly so that building the item
												// neither raises a notification nor writes back into
												// the state.
												isExpanded = expanderItem.IsExpanded;
												this.ExpanderState = expanderItem;
												this.Message = message;
												this.ShowMessage = showMessage;
								}

								public string Message { get; }

								public bool ShowMessage { get; }

								private bool isExpanded;
								public bool IsExpanded
								{
												get { return isExpanded; }
												set
												{
																if (isExpanded == value) return;
																isExpanded = value;
																OnPropertyChanged(nameof(IsExpanded));

																// Written back after the notification, so the shared
																// state object keeps the user's choice.
																ExpanderState.IsExpanded = value;
												}
								}

								private ExpanderState expanderItem;
								public ExpanderState ExpanderState
								{
												get { return expanderItem; }
												set
												{
																// Equals skips the assignment when the two states
																// compare equal.
																if (Equals(expanderItem, value)) return;
																expanderItem = value;
																OnPropertyChanged(nameof(ExpanderState));
												}
								}
				}
}
