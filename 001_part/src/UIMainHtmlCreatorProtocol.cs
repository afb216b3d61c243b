/// <summary>
/// Marks the component that builds the main menu's HTML.
/// </summary>
public interface UIMainHtmlCreatorProtocol {
}
