/// <summary>
/// Holds a language choice that the language windows and the selection window share by reference.
/// </summary>
public class LanguagelPullItemData {

	private int m_languageType;

	public int languageType {
		get { return m_languageType; }		
		set { m_languageType = value; }
	}
}
