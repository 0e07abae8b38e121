/*
 * Lists HUD kinds, with None as the zero default value before PanelDialog.
 */
using UnityEngine;

public enum HudType
{
    None,
    PanelDialog
}
