/// <summary>
/// Declares the callback signatures that popups and purchases invoke; the bool parameter carries
/// whether the player chose yes.
/// </summary>
public delegate void CostBuyAnimal();

public delegate void PopupAfterClickCommon();

public delegate void PopupPageMonkeyAfterClick();

public delegate void PopupAfterClickBullhorn(bool isClickYes);

public delegate void PopupAfterClickMonkey(bool isClickYes);

public delegate void PopupAfterClickYesNo(bool isClickYes);

public delegate void PopupAfterClickWildRelease(bool isClickYes);
