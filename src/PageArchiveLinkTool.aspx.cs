/*
 * Lets an admin fill in missing archive links below a chosen page: the button handler searches
 * under the page picked in uxPageReference for pages with a null PageArchiveLink, and each one
 * whose parent has an archive link gets that link and is republished. OnPreInit only swaps in the
 * UI master page.
 */
using System;
using EPiServer;
using EPiServer.Core;
using EPiServer.Security;
using EPiServer.UI;
using EPiServer.Web;
using EPiServer.Filters;

namespace Dorvatix.PageArchiveLinkTool.Dorvatix.PageArchiveLinkTool
{
	public partial class PageArchiveLinkTool : SystemPageBase
	{
		#region Event Handlers

		protected override void OnPreInit(EventArgs e)
		{
			// Makes sure that the Master Page being used is the one in the UI folder of [EPiServerRoot]
			base.OnPreInit(e);
			this.MasterPageFile = ResolveUrlFromUI("MasterPages/EPiServerUI.master");
		}
		#endregion

		#region Protected methods
		/// <summary>
		/// Handles the button click event by giving every page below the selected page
		/// that lacks an archive link the archive link of its parent, and publishing it.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void AddPageArchiveLink(object sender, EventArgs e)
		{
			var criterias = new PropertyCriteriaCollection()
			{
				new PropertyCriteria
				{
					// The criterion matches only pages whose archive link property is null, and
					// Required makes that match mandatory.
					Name = "PageArchiveLink",
					Value = null,
					IsNull = true,
					Type = PropertyDataType.PageReference,
					Required = true,
					Condition = CompareCondition.Equal
				}
			};

			var res = DataFactory.Instance.FindPagesWithCriteria(uxPageReference.PageLink, criterias, null);
			foreach (var pde in res)
			{
				// Skips any returned page that still has an archive link set, so only empty links
				// are filled.
				if (pde.ArchiveLink != EPiServer.Core.PageReference.EmptyReference)
					continue;

				// The parent is loaded afresh for each page. A page whose parent has no archive
				// link is left unchanged.
				var parent = GetPage(pde.ParentLink);
				if(parent.ArchiveLink == EPiServer.Core.PageReference.EmptyReference)
					continue;

				// Loaded pages are read-only, so the change is made on a writable clone.
				var writable = pde.CreateWritableClone();
				writable.ArchiveLink = parent.ArchiveLink;
				// ForceNewVersion saves a new version rather than overwriting the current one, and
				// Publish makes that version live straight away.
				DataFactory.Instance.Save(writable, EPiServer.DataAccess.SaveAction.ForceNewVersion | EPiServer.DataAccess.SaveAction.Publish);
			}

		}
		#endregion
	}
}
