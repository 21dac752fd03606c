// A plain stand-in for the EPiServer CMS host. The file at PAGE_STORE holds "id parent archivelink"
// lines, 0 for none; Save appends one, and a page's last line is current.
using System;
using System.Collections.Generic;
using System.IO;
using EPiServer.Core;

namespace EPiServer
{
	public class DataFactory
	{
		public static readonly DataFactory Instance = new DataFactory();
		static string Store = Environment.GetEnvironmentVariable("PAGE_STORE");

		Dictionary<int, PageData> Load()
		{
			var pages = new Dictionary<int, PageData>();
			foreach (var line in File.ReadAllLines(Store))
			{
				var f = Array.ConvertAll(line.Split(' '), s => s == "0" ? PageReference.EmptyReference : new PageReference { ID = int.Parse(s) });
				pages[f[0].ID] = new PageData { PageLink = f[0], ParentLink = f[1], ArchiveLink = f[2] };
			}
			return pages;
		}

		public PageData GetPage(PageReference link)
		{
			// A missing ID throws KeyNotFoundException in this stub, unlike EPiServer, which
			// throws PageNotFoundException.
			return Load()[link.ID];
		}

		public List<PageData> FindPagesWithCriteria(PageReference start, PropertyCriteriaCollection criterias, string languageBranch)
		{
			var below = new List<PageData> { GetPage(start) };
			var pages = Load().Values;
			for (var i = 0; i < below.Count; i++)
				foreach (var page in pages)
					if (page.ParentLink.ID == below[i].PageLink.ID)
						below.Add(page);
			below.RemoveAt(0);
			// This stub tests only PageArchiveLink criteria by IsNull and ignores languageBranch,
			// unlike EPiServer, which applies each criterion's condition and value.
			return below.FindAll(page => criterias.TrueForAll(c => c.Name == "PageArchiveLink" && c.IsNull == (page.ArchiveLink.ID == 0)));
		}

		/// <summary>
		/// Returns nothing in this stub, unlike EPiServer's Save, which returns the saved page's
		/// reference.
		/// </summary>
		public void Save(PageData page, DataAccess.SaveAction action)
		{
			File.AppendAllText(Store, $"{page.PageLink.ID} {page.ParentLink.ID} {page.ArchiveLink.ID} {(int)action}\n");
		}
	}
}

namespace EPiServer.Core
{
	// No page is always EmptyReference.
	public class PageReference
	{
		public static readonly PageReference EmptyReference = new PageReference();
		public int ID;
	}

	public class PageData
	{
		public PageReference PageLink, ParentLink, ArchiveLink;

		public PageData CreateWritableClone()
		{
			return (PageData)MemberwiseClone();
		}
	}

	public class PropertyCriteria
	{
		public string Name, Value;
		public bool IsNull, Required;
		public PropertyDataType Type;
		public Filters.CompareCondition Condition;
	}

	public class PropertyCriteriaCollection : List<PropertyCriteria> { }

	public enum PropertyDataType { PageReference }
}

namespace EPiServer.Filters
{
	public enum CompareCondition { Equal }
}

namespace EPiServer.DataAccess
{
	[Flags]
	public enum SaveAction { Publish = 1, ForceNewVersion = 2 }
}

namespace EPiServer.Security
{
	public enum AccessLevel { }
}

namespace EPiServer.UI
{
	public class SystemPageBase : System.Web.UI.Page
	{
		public string ResolveUrlFromUI(string path)
		{
			return "~/stubs/" + path;
		}

		public PageData GetPage(PageReference link)
		{
			return DataFactory.Instance.GetPage(link);
		}
	}
}

namespace EPiServer.Web.WebControls
{
	public class InputPageReference : System.Web.UI.WebControls.TextBox
	{
		public PageReference PageLink
		{
			get { return new PageReference { ID = int.Parse(Text) }; }
		}
	}
}
