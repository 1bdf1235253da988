/*
 * Shows NPC speed data as text. Each frame it reads message 409 and, when a list of NPCSpeedTest
 * arrives, writes one string per entry into dataList.
 */
using System.Collections.Generic;
using Race;
using UnityEngine;

namespace Race
{
    public class NpcSpeed : MonoBehaviour
    {
        public System.Text.StringBuilder npc0;
        private string npc1;
        private string npc2;
        private string npc3;
        private string npc4;
        private string npc5;

        public List<string> dataList;

        public NPCSpeedTest npc;
        // Use this for initialization
        void Start()
        {
            // Adds five empty slots so that Update can overwrite entries by index.
            dataList.Add(npc1);
            dataList.Add(npc2);
            dataList.Add(npc3);
            dataList.Add(npc4);
            dataList.Add(npc5);
        }

        // Update is called once per frame
        void Update()
        {

            List<NPCSpeedTest> tem_list = NotificationCenter.getInstance().recvMessage(409) as List<NPCSpeedTest>;
            if (tem_list != null)
            {
                for (int i = 0; i < tem_list.Count; ++i)
                {
                    // Format is rank__pr__speed, e.g. rank 2, pr 0.5, speed 88 gives 2__0.5__88.
                    dataList[i] = tem_list[i]._rank.ToString() + "__" + tem_list[i]._pr.ToString() + "__" + tem_list[i]._speed.ToString();
                }
            }
        }
    }
}
