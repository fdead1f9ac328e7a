/*
 * Pushes the inspector's mission list into Single, then calls Read.
 */
using UnityEngine;

public class MissionSetting : MonoBehaviour
{
	public Single.MissionList[] _SettingMission = Single.Instance().MSL;
	void Awake ()
	{
		Single.Instance().MSL = _SettingMission;
		Single.Instance().Read();
	}
}
