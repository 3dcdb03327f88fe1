/*
 * Builds a row of friend score cards once the listener singleton holds scores, names, friend
 * pictures and the player's own picture. A coroutine started in Start polls every two seconds
 * until a build has produced at least one card. Each card then gets a name, an avatar, level and
 * star labels split from the score, and its rank number.
 */
using UnityEngine;
using System.Collections;
using Facebook; 

public class FriendScoreRank : MonoBehaviour {
    public GameObject FriendScoreRankPrb;
    public bool initFriendok = false;
    public GameObject friendRankContiner;
    
    void Start()
    {
        StartCoroutine("InitFriendsRankPanel_1");
    }

    IEnumerator InitFriendsRankPanel_1()
    {   
        // initFriendok is set only inside the card loop, so an empty FriendScore array keeps the
        // coroutine polling every two seconds.
        while(!initFriendok){
     
            yield return new WaitForSeconds(2f);

            if (WRPSampleListener.instance)
            {
                if(WRPSampleListener.instance.FriendScore!=null
                &&WRPSampleListener.instance.FriendRankName!=null
                &&WRPSampleListener.instance.MyFriendsPic!=null
                &&WRPSampleListener.instance.MyProfilePic!=null)
                {
                    InitFriendsRankPanel();
                }    
            }
        }         
    }

	public void InitFriendsRankPanel()
    {
        
        for (int i = 0; i < WRPSampleListener.instance.FriendScore.Length; i++)
        {
            GameObject friendPrb = Instantiate(FriendScoreRankPrb, new Vector2(-150 + i * 200, 10), FriendScoreRankPrb.transform.rotation) as GameObject;
            initFriendok = true;
            friendPrb.transform.parent = friendRankContiner.transform;
            // Cards sit 200 units apart starting at x = -150, so the first is at -150 and the
            // second at 50.
            friendPrb.transform.localPosition = new Vector3(-150 + i * 200, 10, 0);
            friendPrb.transform.localScale = new Vector3(1, 1, 1);
            friendPrb.transform.FindChild("FriendName").GetComponent<UILabel>().text = WRPSampleListener.instance.FriendRankName[i];

            string rankId = WRPSampleListener.instance.FriendRankId[i];
            
            // FriendRankId, MyFriendsId and MyFriendsPic are read as parallel to the score and
            // name arrays. A card whose id matches neither the player nor any friend keeps the
            // prefab's picture.
            if (rankId == WRPSampleListener.instance.Myid)
            {
                friendPrb.transform.FindChild("TouXiang").GetComponent<UITexture>().mainTexture = WRPSampleListener.instance.MyProfilePic;
            }
            else 
            {
                for(int j=0;j<WRPSampleListener.instance.MyFriendsId.Length;j++)
                {
                    string friendId = WRPSampleListener.instance.MyFriendsId[j];
                    if(rankId == friendId)
                    {
                        friendPrb.transform.FindChild("TouXiang").GetComponent<UITexture>().mainTexture = WRPSampleListener.instance.MyFriendsPic[j];
                    }
                }             
            }
             
            // The last digit of the score is the star count and the rest is the level. For
            // example, 125 gives Level 12 and Star 5, and a single-digit score gives an empty
            // level.
            friendPrb.transform.FindChild("Score_lv").GetComponent<UILabel>().text = "Level " + (WRPSampleListener.instance.FriendScore[i]).ToString().Substring(0, WRPSampleListener.instance.FriendScore[i].ToString().Length - 1);
            friendPrb.transform.FindChild("Score_star").GetComponent<UILabel>().text = "Star " + (WRPSampleListener.instance.FriendScore[i]).ToString().Substring(WRPSampleListener.instance.FriendScore[i].ToString().Length - 1);
            friendPrb.transform.FindChild("RankNum").GetComponent<UILabel>().text = (i + 1).ToString();
        }
    
    }
    

}
