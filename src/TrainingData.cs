using System.Collections.Generic;
using UnityEngine;

public class TrainingData 
{
	public UserParam m_user;      
	public List<UserWeaponParam> userWeaponList;
	public List<UserArmorParam> userArmorList;
}
