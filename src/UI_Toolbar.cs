/*
 * Positions and switches the pieces of the game toolbar: a top bar with a location label, a bottom
 * bar, and two button groups for moving and for actions. Init reads offsets from Act.ActData, sets
 * the bar sprites' anchors by stage and device, then hides all four parts. Later, ChangeBtnMode
 * picks which button group shows, and ChangeBtnAction and ChangeBtnMove pick which buttons inside
 * it are on.
 */
using System;
using UnityEngine;

// ゲームツールバーのUI
public class UI_Toolbar : MonoBehaviour {
	public GameObject obj;
	public TopToolbar top;
	public BottomToolbar bottom;
	public BtnMove move;
	public BtnAction action;
	
	public void Init() {
		int topOffset 		= Act.ActData.GetInt("tool_top");
		int bottomOffset 	= Act.ActData.GetInt("tool_bottom");
		
		UI2DSprite top_spr 		= top.obj.GetComponent<UI2DSprite>();
		UI2DSprite bottom_spr 	= bottom.obj.GetComponent<UI2DSprite>();
		UI2DSprite move_spr 	= move.obj.GetComponent<UI2DSprite>();
		UI2DSprite action_spr 	= action.obj.GetComponent<UI2DSprite>();
		// 最初は画面外に
		if(GameEngine.stage_num == -1) {
			// Stage -1 ignores the offsets just read: the top bar spans 0 to -92 and the bottom
			// bar 180 to 0.
			top_spr.topAnchor.absolute = 0;
			top_spr.bottomAnchor.absolute = -92;
			bottom_spr.topAnchor.absolute = 180;
			bottom_spr.bottomAnchor.absolute = 0;
		}
		else if(!DeviceInfo.IsTablet) {
			// Example with tool_top 20 and tool_bottom 30: top anchors become -20 and -112, bottom
			// anchors 110 and 30, so the bars keep heights of 92 and 80.
			top_spr.topAnchor.absolute = -1*topOffset;
			top_spr.bottomAnchor.absolute = -92 + -1*topOffset;
			bottom_spr.topAnchor.absolute = 80 + bottomOffset;
			bottom_spr.bottomAnchor.absolute = bottomOffset;
		}
		else if(DeviceInfo.IsTablet) {
			// Tablets replace the bottom offset with their own value and leave the top bar anchors
			// untouched here.
			bottomOffset = Act.ActData.GetInt("tool_bottom_ipad");
			bottom_spr.topAnchor.absolute = 80 + bottomOffset;
			bottom_spr.bottomAnchor.absolute = bottomOffset;
		}
		
		// All four parts start hidden whichever branch ran; in this class only ChangeBtnMode turns
		// a group object back on, and only for the button groups.
		top.obj.SetActive(false);
		bottom.obj.SetActive(false);
		move.obj.SetActive(false);
		action.obj.SetActive(false);
	}
	
	public void ChangeBtnMode(string mode) { 
		// The two groups are exclusive; any other mode string leaves both as they were.
		if(mode == "action") {
			move.obj.SetActive(false);
			action.obj.SetActive(true);
		}
		else if(mode == "move") {
			move.obj.SetActive(true);
			action.obj.SetActive(false);
		}
	}
	
	public void ChangeBtnAction(string btn_name) {
		// All three buttons are cleared first, so at most one stays on and an unknown name hides
		// them all.
		action.btn_tap.SetActive(false);
		action.btn_back.SetActive(false);
		action.btn_close.SetActive(false);
		if(btn_name == "tap"){
			action.btn_tap.SetActive(true);
		}
		else if (btn_name == "back") { 
			action.btn_back.SetActive(true);
		}
		else if (btn_name == "close") { 
			action.btn_close.SetActive(true);
		}
	}
	
	/// <summary>
	/// Clears the three move buttons, then turns on those for the given screen, some only after
	/// enough stage progress; an unknown screen number leaves all three hidden.
	/// </summary>
	public void ChangeBtnMove(int screen_num, int stage_num) {
		move.btn_left.SetActive(false);
		move.btn_right.SetActive(false);
		move.btn_center.SetActive(false);
		switch(screen_num) {
			// 部室
			case 0:
				move.btn_left.SetActive(true);
				// On screen 0 the right button appears from stage 4 on, so at stage 3 only the
				// left one shows.
				if(stage_num >= 4) {
					move.btn_right.SetActive(true);
				}
				break;
			// 正門
			case 1:
				move.btn_right.SetActive(true);
				// On screen 1 the center button appears from stage 2 on.
				if(stage_num >= 2) {
					move.btn_center.SetActive(true);
				}
				break;
			// 教室
			case 2:
				move.btn_left.SetActive(true);
				break;
			// 図書室
			case 3:
				move.btn_right.SetActive(true);
				break;
			// BC教室
			case 4:
				move.btn_left.SetActive(true);
				break;
			// 廊下
			case 5:
				move.btn_right.SetActive(true);
				move.btn_center.SetActive(true);
				break;
			// 屋上
			case 6:
				move.btn_left.SetActive(true);
				break;
			// ショップ
			case 7:
				move.btn_center.SetActive(true);
				break;
			// 質問
			case 8:
				move.btn_center.SetActive(true);
				break;
			// 敵AI研究会
			case 9:
				move.btn_center.SetActive(true);
				break;
			// バスケ
			case 10:
				move.btn_center.SetActive(true);
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// 画像/上部/地名表示ラベルの変更
	/// </summary>
	/// <param name="name">変更する地名名</param>
	public void ChangeLocationLabel(string name) {
		top.location_label.text = name;
	}
	
	public void ChangeLocationName(int locnum) {
	}
	
	
	
	/// <summary>
	/// Serializable so Unity shows these groups in the inspector; each obj is the part's root
	/// object that Init hides.
	/// </summary>
	[Serializable]
	public struct TopToolbar { 
		public GameObject obj;
		public GameObject menu;
		public GameObject location_frame;
		public UILabel location_label;
	}
	
	[Serializable]
	public struct BottomToolbar { 
		public GameObject obj;
		public GameObject text_frame;
		public GameObject chara_frame;
	}
	
	[Serializable]
	public struct BtnMove { 
		public GameObject obj;
		public GameObject btn_left;
		public GameObject btn_right;
		public GameObject btn_center;
	}
	
	[Serializable]
	public struct BtnAction { 
		public GameObject obj; 
		public GameObject btn_tap;
		public GameObject btn_back;
		public GameObject btn_close;
	}
}
