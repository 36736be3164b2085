/*
 * Holds two public strings, Chap_sent_cd and Chap_sent_no; no behaviour.
 */
using UnityEngine;

public class TP406_ChapterSubDataSetting : MonoBehaviour
{
	public string Chap_sent_cd;
	public string Chap_sent_no;

}
