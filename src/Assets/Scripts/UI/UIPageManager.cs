/// <summary>
/// Reports whether any full page or popup is open, and closes them, by checking each page and popup
/// singleton by name. Pages are reached through UIPage&lt;T&gt; with IsOpenPage and ClosePage, and
/// popups through SingletonMono&lt;T&gt; with IsOpen and PublicClick. A page or popup counts here
/// only if it appears in these hand-written lists.
/// </summary>
public class UIPageManager : SingletonMono<UIPageManager>
{
    /// <summary>
    /// True if any of the six pages is open; || stops at the first open page, so the remaining
    /// Instance getters are not read.
    /// </summary>
    public bool HavePageOpen()
    {
        return UIPage<ShopPage>.Instance.IsOpenPage
            || UIPage<AlbumPage>.Instance.IsOpenPage
            || UIPage<QuestPage>.Instance.IsOpenPage
            || UIPage<DailyPage>.Instance.IsOpenPage
            || UIPage<OptionPage>.Instance.IsOpenPage
            || UIPage<SelectAnimalPage>.Instance.IsOpenPage;
    }

    /// <summary>
    /// Checks eighteen popups, PopupPageYesNo among them, and is true as soon as one reports
    /// IsOpen.
    /// </summary>
    public bool HavePopupOpen()
    {
        return SingletonMono<PopupPageCommon>.Instance.IsOpen
            || SingletonMono<PopupPageBullhorn>.Instance.IsOpen
            || SingletonMono<PopupPageBackEarn>.Instance.IsOpen
            || SingletonMono<PopupPageMonkey>.Instance.IsOpen
            || SingletonMono<PopupPageMonkeyAfter>.Instance.IsOpen
            || SingletonMono<PopupPageAfterWildRelease>.Instance.IsOpen
            || SingletonMono<PopupPagePuzzle>.Instance.IsOpen
            || SingletonMono<PopupPagePuzzleMulti>.Instance.IsOpen
            || SingletonMono<PopupPageGetFirstMagazine>.Instance.IsOpen
            || SingletonMono<PopupPageAllIncome>.Instance.IsOpen
            || SingletonMono<PopupPageDaimondAdd>.Instance.IsOpen
            || SingletonMono<PopupPageGetSeedNow>.Instance.IsOpen
            || SingletonMono<PopupPageSeed>.Instance.IsOpen
            || SingletonMono<PopupPageSkipTime>.Instance.IsOpen
            || SingletonMono<PopupPageWildRelease>.Instance.IsOpen
            || SingletonMono<PopupPageWildReleaseBack>.Instance.IsOpen
            || SingletonMono<PopupPageRate>.Instance.IsOpen
            || SingletonMono<PopupPageYesNo>.Instance.IsOpen;
    }

    /// <summary>
    /// exceptPageName is matched against the page class name as a literal string. For example,
    /// "ShopPage" leaves the shop open while closing the rest. Any other value, including empty or
    /// null, closes every open page.
    /// </summary>
    public void CloseAllPage(string exceptPageName)
    {
        // IsOpenPage is tested first, so ClosePage runs only on pages that are open.
        if (UIPage<ShopPage>.Instance.IsOpenPage && exceptPageName != "ShopPage")
        {
            UIPage<ShopPage>.Instance.ClosePage();
        }
        if (UIPage<AlbumPage>.Instance.IsOpenPage && exceptPageName != "AlbumPage")
        {
            UIPage<AlbumPage>.Instance.ClosePage();
        }
        if (UIPage<QuestPage>.Instance.IsOpenPage && exceptPageName != "QuestPage")
        {
            UIPage<QuestPage>.Instance.ClosePage();
        }
        if (UIPage<DailyPage>.Instance.IsOpenPage && exceptPageName != "DailyPage")
        {
            UIPage<DailyPage>.Instance.ClosePage();
        }
        if (UIPage<OptionPage>.Instance.IsOpenPage && exceptPageName != "OptionPage")
        {
            UIPage<OptionPage>.Instance.ClosePage();
        }
        if (UIPage<SelectAnimalPage>.Instance.IsOpenPage && exceptPageName != "SelectAnimalPage")
        {
            UIPage<SelectAnimalPage>.Instance.ClosePage();
        }
    }

    /// <summary>
    /// Closes ten popups through PublicClick, so each one's own close path and callback run. For
    /// PopupPageYesNo that is a No answer. Checks run in the order written, so a popup opened by an
    /// earlier popup's callback is closed only if its check comes later.
    /// </summary>
    public void CloseAllPopup()
    {
        if (SingletonMono<PopupPageCommon>.Instance.IsOpen)
        {
            SingletonMono<PopupPageCommon>.Instance.PublicClick();
        }
        if (SingletonMono<PopupPageBullhorn>.Instance.IsOpen)
        {
            SingletonMono<PopupPageBullhorn>.Instance.PublicClick();
        }
        if (SingletonMono<PopupPageBackEarn>.Instance.IsOpen)
        {
            SingletonMono<PopupPageBackEarn>.Instance.PublicClick();
        }
        if (SingletonMono<PopupPageMonkey>.Instance.IsOpen)
        {
            SingletonMono<PopupPageMonkey>.Instance.PublicClick();
        }
        if (SingletonMono<PopupPageMonkeyAfter>.Instance.IsOpen)
        {
            SingletonMono<PopupPageMonkeyAfter>.Instance.PublicClick();
        }
        // PublicClick on this popup calls its stored callback with false.
        if (SingletonMono<PopupPageYesNo>.Instance.IsOpen)
        {
            SingletonMono<PopupPageYesNo>.Instance.PublicClick();
        }
        if (SingletonMono<PopupPageRate>.Instance.IsOpen)
        {
            SingletonMono<PopupPageRate>.Instance.PublicClick();
        }
        if (SingletonMono<PopupPageSeed>.Instance.IsOpen)
        {
            SingletonMono<PopupPageSeed>.Instance.PublicClick();
        }
        if (SingletonMono<PopupPageWildRelease>.Instance.IsOpen)
        {
            SingletonMono<PopupPageWildRelease>.Instance.PublicClick();
        }
        if (SingletonMono<PopupPageWildReleaseBack>.Instance.IsOpen)
        {
            SingletonMono<PopupPageWildReleaseBack>.Instance.PublicClick();
        }
    }
}
