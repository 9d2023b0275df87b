/*
 * Re-applies the current article zoom by stepping WebBrowserZoom down 0.1 and straight back up, so
 * its setter runs twice while the two steps cancel out.
 */
using WelneZa.ViewModels;

namespace WelneZa.Commands {
  public class LoadArticleZoomCommand : CommandBase {
    private readonly ArticleBrowserViewModel _articleBrowserViewModel;

    public LoadArticleZoomCommand(ArticleBrowserViewModel articleBrowserViewModel) {
      _articleBrowserViewModel = articleBrowserViewModel;
    }

    public override void Execute(object parameter) {
      _articleBrowserViewModel.WebBrowserZoom -= 0.1;
      _articleBrowserViewModel.WebBrowserZoom += 0.1;
    }
  }
}
