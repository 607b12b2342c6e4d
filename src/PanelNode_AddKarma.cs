/*
 * Panel whose begin effect reports success and does nothing else.
 */
using UnityEngine;

//! カルマを加算する機能ノード
public class PanelNode_AddKarma : PanelNode {
	//! 生成
	public PanelNode_AddKarma () {
	}
	//! パネル開始効果
	public override bool BeginPanelEffect( CharacterCtrl triggerChr ) {
		return true;
	}
}
