/*
 * Panel where items from the bag are placed into slots, each slot taking a plain or a blood
 * variant. Init restores the shown images and the counts from saved operation flags. UseGoodItem
 * places the currently selected bag item; once three or more slots are filled, it runs Shake when
 * three are blood variants, and otherwise plays a chat and hands the items back through GetGoods.
 * Shake saves the panel's own flag, after which placement is ignored and Open makes the switch
 * image clickable. The name and image arrays are indexed by slot together, so they must line up
 * slot for slot.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace Welrolio
{
    public class BrigRoomChainPanel : BagPopBase
    {
        public Image m_headChainImage;
        public Image m_leftHandChainImage;
        public Image m_rightHandChainImage;
        public Image m_chairChainImage;
        public Image m_chairChainTipImage;
        public Image[] m_modelImage;
        public Image[] m_modelBloodImage;
        public Image[] m_mainModelImage;
        public Image[] m_mainModelBloodImage;
        public string[] m_itemName;
        public string[] m_itemBloodName;
        public string[] m_opreationName;
        public string[] m_opreationBloodName;
        public Image m_switchImage;
        /// <summary>
        /// Slots filled with the plain or the blood variant; set by initData and UseGoodItem,
        /// zeroed by GetGoods.
        /// </summary>
        private int modelCount;
        private int modelBloodCount;
        private Window_Bag m_bag;
        void Awake()
        {
            m_bag=WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        }
        public override void Init(params string[] parameters)
        {
            base.Init(parameters);
            initData();
        }
        public override  void Open()
        {
            base.Open();
            // When Shake has saved its flag but the switch flag is not saved yet, reopening moves
            // input from the chain tip to the switch, matching the state Shake leaves.
            if(GameDataManager.GetOpreationData("BrigRoomChainPanel")&&!GameDataManager.GetOpreationData("AlBrigRoomSwitch"))
            {
                m_chairChainTipImage.raycastTarget=false;
                m_switchImage.raycastTarget=true;
            }
        }

        public void UseGoodItem(int index)
        {
            // Once Shake has saved this flag, no item can be placed.
            if(GameDataManager.GetOpreationData("BrigRoomChainPanel")){return;}
            for (int i = 0; i < m_opreationName.Length; i++)
            {
                // The loop only picks out the entry at index; an index outside m_opreationName
                // places nothing, but the count check below still runs.
                if(i==index)
                {
                    // The plain item is tried before the blood one; its flag is saved and the bag
                    // item used before both images are shown.
                    if (m_bag.IsSelect(m_itemName[i]))
                    {
                        GameDataManager.SaveOperationData(m_opreationName[i]);
                        m_bag.UseItem(true);
                        m_modelImage[index].Show();
                        m_mainModelImage[index].Show();
                        modelCount++;
                    } 
                    else if (m_bag.IsSelect(m_itemBloodName[i]))
                    {
                        GameDataManager.SaveOperationData(m_opreationBloodName[i]);
                        m_bag.UseItem(true);
                        m_modelBloodImage[index].Show();
                        m_mainModelBloodImage[index].Show();
                        modelBloodCount++;
                    }
                    else
                    {
	                    // Selecting slot 1's plain or blood item for slot 2, or slot 2's for slot
	                    // 1, plays chat 10174 instead of the generic 10119.
	                    if(index==2)
	                    {
	                        if(m_bag.IsSelect(m_itemName[1])||m_bag.IsSelect(m_itemBloodName[1]))
	                        {
                                Window_Chat.ChargeStartChatNoSave("10174");
                                break;
	                        }
	                    }
	                    if(index==1)
	                    {
	                        if(m_bag.IsSelect(m_itemName[2])||m_bag.IsSelect(m_itemBloodName[2]))
	                        {
                                Window_Chat.ChargeStartChatNoSave("10174");
                                break;
	                        }
	                    }
                        Window_Chat.ChargeStartChatNoSave("10119");
                    }

                    break;
                }
            }
            // Runs after every call, even one that placed nothing. Example: two plain and one
            // blood give total 3 and blood 1, so chat 10118 plays with GetGoods as its callback.
            if(modelCount+modelBloodCount>=3)
            {
                if(modelBloodCount==3)
                {
                   Shake ();
                }
                else if(modelBloodCount>0)
                {
                    Window_Chat.ChargeStartChat("10118",()=>{GetGoods ();}, false);
                }
                else
                {
                    Window_Chat.ChargeStartChat("10117",()=>{ GetGoods ();}, false);
                }
            }
            
        }
        //如果已经打开过数据，则显示图片
	    void initData()
	    {
	    	// The plain flag wins over the blood one for the same slot, so each slot adds to one
	    	// count at most.
	    	for (int i = 0; i < m_opreationName.Length; i++)
			{
				if (GameDataManager.GetOpreationData(m_opreationName[i]))
	            {
	                m_modelImage [i].Visiable ();                
	                m_mainModelImage [i].Visiable ();                
	                modelCount++;
	            }
	            else if (GameDataManager.GetOpreationData(m_opreationBloodName[i]))
	            {
	                m_modelBloodImage [i].Visiable ();
	                m_mainModelBloodImage [i].Visiable ();
	                modelBloodCount++;
	            }
			}
	    }
        //获得道具
	    void GetGoods()
	    {
	    	// Each slot with a saved flag gets its item back in the bag, has both images hidden
	    	// and has "0" written under that operation name through SaveMissionData.
	    	for (int i = 0; i < m_opreationName.Length; i++)
			{
				if (GameDataManager.GetOpreationData(m_opreationName[i]))
	            {
	            	m_bag.GetItem(GameDataManager.GetItemInfo(m_itemName[i]),true,true);
	                m_modelImage [i].Hide ();
	                m_mainModelImage [i].Hide ();
                    GameDataManager.SaveMissionData(m_opreationName[i], "0");
	            }
	            else if (GameDataManager.GetOpreationData(m_opreationBloodName[i]))
	            {
	            	m_bag.GetItem(GameDataManager.GetItemInfo(m_itemBloodName[i]), true,true);
	                m_modelBloodImage [i].Hide ();
	                m_mainModelBloodImage [i].Hide ();
                    GameDataManager.SaveMissionData(m_opreationBloodName[i], "0");
	            }
			}

            // Reset so the next placements are counted from scratch.
            modelCount=0;
            modelBloodCount=0;
	    }

        void Shake()
        {
        	// Saved first so UseGoodItem is ignored from here on and Open can enable the switch
        	// when the panel is reopened.
        	GameDataManager.SaveOperationData("BrigRoomChainPanel");
        	// The loading background takes raycasts until the chair animation's completion
        	// callback clears it.
        	UIRoot.Instance.m_LoadingBg.raycastTarget=true;
            m_chairChainTipImage.raycastTarget=false;
            var seq=DOTween.Sequence();
        seq.AppendCallback(()=>{
            m_rightHandChainImage.rectTransform.DOShakeAnchorPos(3, 10f, 10, 90, false, true);
            m_headChainImage.rectTransform.DOShakeAnchorPos(3, 10f, 10, 90, false, true);
            m_leftHandChainImage.rectTransform.DOShakeAnchorPos(3, 10f, 10, 90, false, true);
            // All four shakes last 3 seconds with strength 10; only the chair's completion
            // callback drops the chair to local y -220 over 1 second, enables the switch, stops
            // the loading background taking raycasts and plays chat 10118.
            m_chairChainImage.rectTransform.DOShakeAnchorPos(3, 10f, 2, 90, false, true).OnComplete(() =>
            {
                m_chairChainImage.rectTransform.DOLocalMoveY(-220, 1f);
                m_switchImage.raycastTarget=true;

                UIRoot.Instance.m_LoadingBg.raycastTarget=false;
                Window_Chat.ChargeStartChat("10118", null,true);

            });
        });
        }
    }
}
