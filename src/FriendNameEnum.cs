/*
 * Enumerates the character names whose ToString text labels each store entry.
 */
using UnityEngine;

public class FriendNameEnum : MonoBehaviour {
	public enum Friends{bobo,zyzo,lulu,zeon,feta,rbow,boxe,kody,eras,pigy,maxx,nana,tisa,knox,ariz,nale,grin,jojy,hide,mehi,biti,wudy,glow,olie,bask,negz};
}
