/*
 * Renders a chat-style bubble: an avatar image from Img_Path, then a white box holding
 * Dialog_Header, a horizontal rule and Dialog_Content inside a paragraph. Dialog_Right chooses the
 * "right" or "left" class on the outer div.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace velmeTia
{
   public class DialogBox : ComponentBase
   {
      [Parameter]
      public bool Dialog_Right { get; set; }
      [Parameter]
      public RenderFragment? Dialog_Header { get; set; }
      [Parameter]
      public RenderFragment? Dialog_Content { get; set; }
      [Parameter]
      public string? Img_Path { get; set; }

      protected override void BuildRenderTree(RenderTreeBuilder builder)
      {
         builder.OpenElement(0, "div");
         // Exactly one of "right" or "left" is always present, so the stylesheet can place every
         // bubble on one side.
         builder.AddAttribute(1, "class", $"dialogbox {(Dialog_Right ? "right" : "left")}");

         builder.OpenElement(2, "img");
         builder.AddAttribute(3, "src", Img_Path);
         builder.AddAttribute(4, "class", "rounded-circle me-3");
         builder.CloseElement();
         // Inserts whitespace text between the image and the bubble, which can add a gap when they
         // lay out inline.
         builder.AddMarkupContent(5, "\r\n   ");

         builder.OpenElement(6, "div");
         builder.AddAttribute(7, "class", "bg-white p-3 dialogbox_bulle");

         builder.OpenElement(8, "div");
         builder.AddAttribute(9, "class", "dialogbox_bulle_header");
         builder.AddContent(10, Dialog_Header);
         builder.CloseElement();
         // The rule is raw markup between the header and content blocks, so it is always shown,
         // even when either fragment is null.
         builder.AddMarkupContent(11, "\r\n      <hr class=\"w-100\">\r\n      ");

         builder.OpenElement(12, "div");
         builder.AddAttribute(13, "class", "dialogbox_bulle_content");
         builder.OpenElement(14, "p");
         builder.AddAttribute(15, "class", "mb-0");
         // Dialog_Content is rendered inside a margin-less paragraph.
         builder.AddContent(16, Dialog_Content);
         builder.CloseElement();
         builder.CloseElement();

         builder.CloseElement();
         builder.CloseElement();
      }
   }
}
