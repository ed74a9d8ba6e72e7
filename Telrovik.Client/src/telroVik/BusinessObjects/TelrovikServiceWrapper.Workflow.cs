/*
 * Forwards editor-action, workflow-definition and historized-permission requests to a service
 * client. Each method hands Service.Instance two things: a label built with nameof and a lambda
 * that makes the matching client call. Synchronous methods go through ExecuteRequest. Asynchronous
 * methods go through ExecuteRequestAsync, which also receives the optional cancellation token. The
 * wrappers hold no state and add no checks of their own.
 */
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Editor;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Rechnung.WorkflowDefinition;
using Telrovik.Client.ServiceClient;
using Telrovik.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;

namespace Telrovik.BusinessObjects
{
	internal partial class TelrovikServiceWrapper
	{
		#region Editor

		/// <summary>
		/// The dto is captured by the lambda, so it is only read when Service invokes that lambda
		/// with a client. The token defaults to null and is passed on as given.
		/// </summary>
		public Task<IEnumerable<EditorActionDto>> GetEditorActionsAsync(Dto dto, CancellationToken? cancellationToken = null)
		{
			return Service.Instance.ExecuteRequestAsync(nameof(GetEditorActionsAsync),
				(client) => client.GetEditorActionsAsync(dto), cancellationToken);
		}

		/// <summary>
		/// This wrapper never enumerates editorActions. The same sequence reference is handed to
		/// the client call.
		/// </summary>
		public void SaveEditorActions(Dto dto, IEnumerable<EditorActionDto> editorActions)
		{
			Service.Instance.ExecuteRequest(nameof(SaveEditorActions),
				(client) => client.SaveEditorActions(dto, editorActions));
		}

		public Task SaveEditorActionsAsync(Dto dto, IEnumerable<EditorActionDto> editorActions, CancellationToken? cancellationToken = null)
		{
			return Service.Instance.ExecuteRequestAsync(nameof(SaveEditorActionsAsync),
				(client) => client.SaveEditorActionsAsync(dto, editorActions), cancellationToken);
		}

		#endregion

		#region Workflow-Engine

		/// <summary>
		/// A null workflowDefinitionId is forwarded as null. What it selects is decided by the
		/// client call, not here.
		/// </summary>
		public IEnumerable<WorkflowDto> GetWorkflowDefinitions(int? workflowDefinitionId)
		{
			return Service.Instance.ExecuteRequest(nameof(GetWorkflowDefinitions),
				(client) => client.GetWorkflowDefinitions(workflowDefinitionId));
		}

		public Task<IEnumerable<WorkflowDto>> GetWorkflowDefinitionsAsync(int? workflowDefinitionId, CancellationToken? cancellationToken = null)
		{
			return Service.Instance.ExecuteRequestAsync(nameof(GetWorkflowDefinitionsAsync),
				(client) => client.GetWorkflowDefinitionsAsync(workflowDefinitionId), cancellationToken);
		}

		public void SaveWorkflowDefinition(WorkflowDto workflowDto)
		{
			Service.Instance.ExecuteRequest(nameof(SaveWorkflowDefinition),
				(client) => client.SaveWorkflowDefinition(workflowDto));
		}

		public Task SaveWorkflowDefinitionAsync(WorkflowDto workflowDto, CancellationToken? cancellationToken = null)
		{
			return Service.Instance.ExecuteRequestAsync(nameof(SaveWorkflowDefinitionAsync),
				(client) => client.SaveWorkflowDefinitionAsync(workflowDto), cancellationToken);
		}

		/// <summary>
		/// prüfungId, from and until reach the client unchanged, null dates included.
		/// </summary>
		public IEnumerable<HistorizedPrüfungPermission> GetHistorizedPrüfungPermissions(int prüfungId, DateTime? from, DateTime? until)
		{
			return Service.Instance.ExecuteRequest(nameof(GetHistorizedPrüfungPermissions), 
				(client) => client.GetHistorizedPrüfungPermissions(prüfungId, from, until));
		}

		/// <summary>
		/// The label is the async method's own name, so the sync and async variants pass different
		/// strings.
		/// </summary>
		public Task<IEnumerable<HistorizedPrüfungPermission>> GetHistorizedPrüfungPermissionsAsync(int prüfungId, DateTime? from, DateTime? until, CancellationToken? cancellationToken = null)
		{
			return Service.Instance.ExecuteRequestAsync(nameof(GetHistorizedPrüfungPermissionsAsync),
				(client) => client.GetHistorizedPrüfungPermissionsAsync(prüfungId, from, until), cancellationToken);
		}

		#endregion
	}
}
