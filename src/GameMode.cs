/// <summary>
/// Two play modes; MODE_NUM equals 2 and sizes per-mode arrays such as
/// ResourcesManager.GameModeSprites.
/// </summary>
public enum GameMode {
    UD_MODE,
    LR_MODE,
    MODE_NUM,
};
