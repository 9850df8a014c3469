/*
 * Tests the modal components with bUnit. The constructor registers the modal services, keeps the
 * IModalService and adds each ModalResult raised through OnClose to a list, so tests can check the
 * order and kind of every close. Show renders a fresh AmiModal host and then asks the service, on
 * the renderer's dispatcher, to show Probe with a named parameter. The other tests render ModalMsg
 * and Modal_NoYes directly and drive them by clicking their buttons.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;
using velmeTia.Buttons;
using velmeTia.Modal;
using velmeTia.Modal.Components;
using velmeTia.Modal.Services;
using Xunit;
using static AmiLite.HtmlOptions;

namespace velmeTia.Tests;

public class ModalTests : BunitContext
{
    /// <summary>
    /// A minimal body component that writes the cascaded "Nom" value into a p.probe, so tests can
    /// see that parameters passed to the service reach the shown component.
    /// </summary>
    public class Probe : ComponentBase
    {
        [CascadingParameter] public ModalParameters? Parameters { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "p");
            builder.AddAttribute(1, "class", "probe");
            // The null-conditional gives empty content when no parameters cascade down.
            builder.AddContent(2, Parameters?.Get<string>("Nom"));
            builder.CloseElement();
        }
    }

    /// <summary>
    /// Each close result in arrival order. xUnit builds a new instance per test, so the list starts
    /// empty in every test.
    /// </summary>
    readonly List<ModalResult> results = new();
    readonly IModalService modals;

    public ModalTests()
    {
        Services.AddDalrorixModal();
        modals = Services.GetRequiredService<IModalService>();
        modals.OnClose += results.Add;
    }

    /// <summary>
    /// Renders a new AmiModal, with optional component parameters, then shows Probe titled "Titre".
    /// The host is returned so its markup can be inspected after the show.
    /// </summary>
    IRenderedComponent<AmiModal> Show(ModalOptions options, Action<ComponentParameterCollectionBuilder<AmiModal>>? parameters = null)
    {
        var cut = Render<AmiModal>(parameters ?? (_ => { }));
        var values = new ModalParameters();
        values.Add("Nom", "Anne");
        // The show changes component state, so it runs through InvokeAsync to reach the renderer's
        // dispatcher.
        cut.InvokeAsync(() => modals.Show("Titre", typeof(Probe), values, options));
        return cut;
    }

    [Fact]
    public void AmiModal_shows_the_component_and_hands_back_the_result()
    {
        var cut = Render<AmiModal>();
        // With nothing shown yet, the host renders no markup at all.
        Assert.Empty(cut.Markup);
        cut = Show(new ModalOptions());
        Assert.Equal("Titre", cut.Find("h5").TextContent);
        Assert.Equal("Anne", cut.Find("p.probe").TextContent);
        cut.Find(".modal-header button").Click();
        Assert.Empty(cut.Markup);

        // The three closes here are the header button, a click on the backdrop, and Close with
        // Ok(42). Mapping cancelled results to true gives the expected sequence true, true, 42.
        Show(new ModalOptions()).Find(".modal").Click();
        cut = Show(new ModalOptions());
        cut.InvokeAsync(() => modals.Close(ModalResult.Ok(42)));
        Assert.Empty(cut.Markup);
        Assert.Equal(new object?[] { true, true, 42 }, results.Select(r => r.Cancelled ? true : r.Data));
    }

    [Fact]
    public void AmiModal_takes_options_then_parameters_then_defaults()
    {
        // Empty options let the Style and Size parameters through. Position is absent, so the
        // centered class is used.
        var cut = Show(new ModalOptions(), ps => ps.Add(p => p.Style, "bg-danger").Add(p => p.Size, "modal-sm"));
        Assert.Equal("modal-header bg-danger", cut.Find(".modal-header").ClassName);
        Assert.Equal("modal-dialog modal-dialog-scrollable modal-dialog-centered modal-sm", cut.Find(".modal-dialog").ClassName);

        // Options take priority here. With CustomStyle set, the header keeps only its base class
        // and takes the inline style. Without a Size, the dialog falls back to modal-lg.
        cut = Show(new ModalOptions { Style = "bg-dark", Position = "modal-dialog-top", CustomStyle = "color:red", HideCloseButton = true }, ps => ps.Add(p => p.Style, "bg-danger"));
        Assert.Equal("modal-header", cut.Find(".modal-header").ClassName);
        Assert.Equal("color:red", cut.Find(".modal-header").GetAttribute("style"));
        Assert.Equal("modal-dialog modal-dialog-scrollable modal-dialog-top modal-lg", cut.Find(".modal-dialog").ClassName);
        Assert.Empty(cut.FindAll(".modal-header button"));

        // HideHeader drops the header. The disabled backdrop cancel makes the click a no-op, so
        // nothing closes and no result is raised.
        cut = Show(new ModalOptions { HideHeader = true }, ps => ps.Add(p => p.DisableBackgroundCancel, true));
        Assert.Empty(cut.FindAll(".modal-header"));
        cut.Find(".modal").Click();
        Assert.NotEmpty(cut.Markup);
        Assert.Empty(results);
    }

    [Fact]
    public void AmiModal_close_button_cancels_even_when_background_cancel_is_disabled()
    {
        // The same flag given through options still leaves the header close button working as a
        // cancel.
        var cut = Show(new ModalOptions { DisableBackgroundCancel = true });
        cut.Find(".modal").Click();
        Assert.NotEmpty(cut.Markup);
        cut.Find(".modal-header button").Click();
        Assert.Empty(cut.Markup);
        Assert.True(Assert.Single(results).Cancelled);
    }

    [Fact]
    public void ModalParameters_Get_throws_for_a_missing_name_and_TryGet_gives_the_default()
    {
        // Get throws KeyNotFoundException on an unknown name. TryGet returns default(int), which
        // is 0.
        var parameters = new ModalParameters();
        parameters.Add("n", 3);
        Assert.Equal(3, parameters.Get<int>("n"));
        Assert.Throws<KeyNotFoundException>(() => parameters.Get<int>("x"));
        Assert.Equal(0, parameters.TryGet<int>("x"));
    }

    [Fact]
    public void ModalMsg_shows_the_message_and_Fermer_closes_it()
    {
        var closed = 0;
        // ModalMsg renders nothing until Msg is called. The Danger colour gives a bg-danger
        // header, and the dialog is small.
        var cut = Render<ModalMsg>(ps => ps.Add(p => p.OnClose, () => closed++));
        Assert.Empty(cut.Markup);
        cut.InvokeAsync(() => cut.Instance.Msg("Info", "Enregistré", WebColor.Danger));
        Assert.Equal("Info", cut.Find("h5").TextContent);
        Assert.Contains("bg-danger", cut.Find(".modal-header").ClassName);
        Assert.Contains("modal-sm", cut.Find(".modal-dialog").ClassName);
        Assert.Equal("Enregistré", cut.Find(".modal-body .p-1").TextContent);
        // The Fermer button hides the message and raises OnClose exactly once.
        cut.FindAll("button").Single(b => b.TextContent == "Fermer").Click();
        Assert.Empty(cut.Markup);
        Assert.Equal(1, closed);
    }

    [Fact]
    public void Modal_NoYes_raises_No_Yes_and_Close()
    {
        var seen = new List<string>();
        // The first body button raises No, the second raises Yes, and the header close raises
        // Close, which gives the expected order.
        var buttons = new Button_NoYes
        {
            No = EventCallback.Factory.Create(this, () => seen.Add("non")),
            Yes = EventCallback.Factory.Create(this, () => seen.Add("oui")),
        };
        var cut = Render<Modal_NoYes>(ps => ps
            .Add(p => p.Show, true)
            .Add(p => p.Header, "Supprimer ?")
            .Add(p => p.Text, "Le fichier sera perdu.")
            .Add(p => p.ButtonNoYes, buttons)
            .Add(p => p.Close, () => seen.Add("fermer")));
        Assert.Equal("Le fichier sera perdu.", cut.Find("center label").TextContent);
        cut.FindAll(".modal-body button")[0].Click();
        cut.FindAll(".modal-body button")[1].Click();
        cut.Find(".modal-header button").Click();
        Assert.Equal(new[] { "non", "oui", "fermer" }, seen);
    }

    [Fact]
    public void Modal_NoYes_is_created_as_the_framework_does_and_takes_its_Color()
    {
        // Builds the component through ActivatorUtilities with no extra arguments. This checks
        // that it has a constructor the service provider can satisfy.
        var created = ActivatorUtilities.CreateFactory(typeof(Modal_NoYes), Type.EmptyTypes)(Services, null);
        Assert.IsType<Modal_NoYes>(created);

        var cut = Render<Modal_NoYes>(ps => ps
            .Add(p => p.Show, true)
            .Add(p => p.Header, "Supprimer ?")
            .Add(p => p.ButtonNoYes, new Button_NoYes()));
        // Without a Color the header uses bg-primary. Re-rendering with Danger switches it to
        // bg-danger.
        Assert.Contains("bg-primary", cut.Find(".modal-header").ClassName);
        cut.Render(ps => ps.Add(p => p.Color, WebColor.Danger));
        Assert.Contains("bg-danger", cut.Find(".modal-header").ClassName);
    }
}
