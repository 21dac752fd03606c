<%@ Page CodeFile="PageArchiveLinkTool.aspx.cs" Inherits="Dorvatix.PageArchiveLinkTool.Dorvatix.PageArchiveLinkTool.PageArchiveLinkTool" %>
<%@ Register TagPrefix="EPiServer" Namespace="EPiServer.Web.WebControls" Assembly="EPiServer" %>
<asp:Content ContentPlaceHolderID="MainRegion" runat="server">
	<EPiServer:InputPageReference ID="uxPageReference" runat="server" />
	<asp:Button ID="uxAdd" Text="Add archive links" OnClick="AddPageArchiveLink" runat="server" />
</asp:Content>
