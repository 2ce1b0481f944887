/*
 * Chooses the chat row template for each feed message: incoming text gets TextInViewCell, outgoing
 * text gets TextOutViewCell, and any item that isn't a FeedChatMensagem gets null.
 */
using GARVEDOR.MobileApp.Eventos.CustomCells;
using GARVEDOR.MobileApp.Eventos.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GARVEDOR.MobileApp.Eventos
{
  [Preserve(AllMembers = true)]
  public class SelectorDataTemplate : DataTemplateSelector
  {
    readonly DataTemplate textInDataTemplate;
    readonly DataTemplate textOutDataTemplate;

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
      if (!(item is FeedChatMensagem message))
      {
        return null;
      }

      if (!message.IsTextIn)
      {
        return textOutDataTemplate;
      }
      else
      {
        return textInDataTemplate;
      }
    }

    /// <summary>
    /// Both templates are built once and then returned for every item, because a selector must not
    /// hand out a new template on each call.
    /// </summary>
    public SelectorDataTemplate()
    {
      textInDataTemplate = new DataTemplate(typeof(TextInViewCell));
      textOutDataTemplate = new DataTemplate(typeof(TextOutViewCell));
    }
  }
}
