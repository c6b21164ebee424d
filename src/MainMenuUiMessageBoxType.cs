/// <summary>
/// Kinds of message box; only Message is declared.
/// </summary>
public enum MainMenuUiMessageBoxType
{
    Message
}
