/*
 * Scene names, tags, object names, shader names and a folder path shared as strings; they are
 * static fields, not constants, so they can be reassigned at runtime.
 */
using UnityEngine;

public class Literals  
{
    //Scene and tag names.
    public static string SCENE_MENU = "Menu";
    public static string SCENE_GAMEPLAY = "Gameplay";
    public static string TAG_PLAYER = "Player";
    public static string TAG_BUTTON = "Button";
    public static string TAG_EVENTLISTNER = "EventListner";
    public static string NAME_BUTTON_PARENT = "_parentButton";
    public static string NAME_SHADER_DRATEVEX_DIFFUSE = "Dratevex/Diffuse";
    public static string NAME_SHADER_DRATEVEX_TRANSPARENT_DIFFUSE = "Dratevex/TransparentDiffuse";
    /// <summary>
    /// Ends with a slash, so a file name can be appended directly.
    /// </summary>
    public static string DIR_BUTTONS = "Assets/__GameStuff/_Materials/Resources/_Buttons/";
}
