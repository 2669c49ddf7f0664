/*
 * Declares three serializable enums whose first member is none, so none (value zero) is the
 * default for any field of these types that is never assigned.
 */
using UnityEngine;


[System.Serializable]
public enum Action { none, close, close_GoToNextWindow, close_GoToPreviousWindow, GoToNextWindow, GoToPreviousWindow, GoToWindow, close_GoToWindow, close_MenuManager }
[System.Serializable]
public enum Aligments {none, center_center, center_up, center_down, left_center, left_up, left_down, right_center, right_up, right_down, center_x, center_y, left, right, up, down};
[System.Serializable]
public enum StartAnimation {none, move_from_right, move_from_left, move_from_top, move_from_bottom};
