/*
 * An authorized page at /userinfo that shows the signed-in user's profile. OnInitializedAsync
 * loads the profile from the "UserInfo" endpoint, sets dataIsLoaded and asks for a render; until
 * then only a waiting image is drawn. The profile is then shown in a Container component as
 * display name, e-mail and user ID, plus a mail button whose link comes from the profile. Every
 * label comes from GetValue, keyed by the current URI and the page name.
 */
using MatBlazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ZalreNix.Client.Container;
using ZalreNix.Shared;
using ZalreNix.Shared.Resources;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace ZalreNix.Client.Pages
{
	[Authorize]
	[Route("/userinfo")]
	public class UserInfo : ComponentBase
	{
		[Inject]
		private NavigationManager Url { get; set; }

		[Inject]
		private HttpClient Http { get; set; }

		/// <summary>
		/// Starts as an empty instance and is replaced by the server's response once loading
		/// completes.
		/// </summary>
		private ZalreNix.Shared.UserInfo userinfo = new ZalreNix.Shared.UserInfo();

		private bool dataIsLoaded = false;

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "Title");
			builder.AddAttribute(1, "value", "Benutzerprofil");
			builder.CloseElement();
			builder.AddMarkupContent(2, " \r\n\r\n");
			builder.OpenElement(3, "h1");
			builder.AddContent(4, GetValue("Title"));
			builder.CloseElement();

			// While loading, only the title and heading are drawn.
			if (!dataIsLoaded)
			{
				builder.AddMarkupContent(5, "<p><center><img src=\"images/waiting.gif\"></center></p>");
				return;
			}

			// Container receives two fragments, Header and Content, filled below.
			builder.OpenComponent<ZalreNix.Client.Container.Container>(6);
			builder.AddAttribute(7, "Header", (RenderFragment)(header =>
			{
				header.AddContent(8, GetValue("Header_Info"));
			}));
			builder.AddAttribute(9, "Content", (RenderFragment)(content =>
			{
				content.AddMarkupContent(10, "<br>");
				content.AddContent(11, GetValue("Content_Info_Displayname"));
				content.AddContent(12, " ");
				content.AddContent(13, userinfo.Displayname);
				content.AddMarkupContent(14, "\r\n            <br>");
				content.AddContent(15, GetValue("Content_Info_EMail"));
				content.AddContent(16, " ");
				content.AddContent(17, userinfo.Mail);
				content.AddMarkupContent(18, "\r\n            <br>");
				content.OpenElement(19, "span");
				content.AddContent(20, GetValue("Content_Info_ZalreNixID"));
				content.AddContent(21, " ");
				content.OpenElement(22, "strong");
				content.AddContent(23, userinfo.UserID);
				content.CloseElement();
				content.CloseElement();
				content.AddMarkupContent(24, "\r\n            <br><br>");
				content.AddContent(25, GetValue("Content_Info_EmployerInfo"));
				content.AddMarkupContent(26, "<br>\r\n            ");
				content.OpenComponent<MatButton>(27);
				content.AddAttribute(28, "Unelevated", true);
				content.AddAttribute(29, "Icon", "email");
				// The button's target is the MailLink value taken from the loaded profile.
				content.AddAttribute(30, "Link", userinfo.MailLink);
				content.AddAttribute(31, "ChildContent", (RenderFragment)(button =>
				{
					button.AddContent(32, GetValue("Content_Info_Button_Mail"));
				}));
				content.CloseComponent();
			}));
			builder.CloseComponent();
		}

		protected override async Task OnInitializedAsync()
		{
			// The profile is only read during rendering after dataIsLoaded has been set here.
			userinfo = await Http.GetFromJsonAsync<ZalreNix.Shared.UserInfo>("UserInfo");
			dataIsLoaded = true;

			StateHasChanged();
		}

		/// <summary>
		/// Passes the current URI, the page name "UserInfo" and the key to
		/// ResUtils.GetResourceValue.
		/// </summary>
		private string GetValue(string key)
		{
			return ResUtils.GetResourceValue(this.Url.Uri, "UserInfo", key);
		}
	}
}
