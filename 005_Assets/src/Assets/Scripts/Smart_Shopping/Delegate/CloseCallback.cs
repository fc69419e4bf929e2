using System;


public delegate void CloseCallback();

/// <summary>
/// Delegate for call when preview popup is closed
/// </summary>
public delegate void CloseSmartShoppingDelegate();
