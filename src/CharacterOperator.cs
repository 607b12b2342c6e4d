/// <summary>
/// Base operator whose members are empty defaults; GetManipurator returns null.
/// </summary>
public class CharacterOperator
{
	public virtual void Initialize( CharacterCtrl ctrl ){}

	public virtual void Update(){}

	public virtual void RequestInput(InputDefines.INPUT_TYPE inputType){}

	public virtual ChrManipurator GetManipurator(){return null;}
}
