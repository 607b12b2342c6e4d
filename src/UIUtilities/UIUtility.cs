/*
 * Static helpers that set textures, labels, colours, buttons, colliders, layout and layers on NGUI
 * widgets under a GameObject. Many come in pairs: one form acts on go's own component, and the
 * other first finds a named child through FindPath and skips the work when none is found. The
 * InChildren methods walk go and its descendants with GetComponentsInChildren, some including
 * inactive objects and some not. The ById variants look text up through GameManager's ParamManager
 * and then go through the plain label setters. ReleaseObject unloads textures and materials
 * referenced by widgets under an object.
 */
using UnityEngine;
using System;
namespace UIUtilities
{
	public static class UIUtility
	{
		/// <summary>
		/// Looks up name under go with FindPath and, if found, hands the child to the two-argument
		/// overload; go must not be null because its transform is read before any check.
		/// </summary>
		public static void SetTexture( GameObject go,string name , string path )
		{
			var child = go.transform.FindPath ( name);
			if( child != null )
			{
				SetTexture( child.gameObject, path );
			}
		}
		/// <summary>
		/// A null path clears the texture. Resources.Load yields null for a path with no asset, and
		/// the as-cast yields null for a non-Texture asset, so either case also clears it. Nothing
		/// happens when go has no UITexture.
		/// </summary>
		public static void SetTexture( GameObject go, string path )
		{
			UITexture uiTexture = go.GetComponent<UITexture>();
			if( uiTexture != null )
			{
				if( path != null )
				{
					uiTexture.mainTexture = Resources.Load( path ) as Texture;
				}
				else
				{
					uiTexture.mainTexture = null;
				}
			}
		}
		
		/// <summary>
		/// Assigns the same Texture to every UITexture on go and its active descendants; inactive
		/// children are left out because no includeInactive flag is passed.
		/// </summary>
		public static void SetTextureInChildren( GameObject go, Texture texture )
		{
			if( go == null )return;
			
			var widgets = go.GetComponentsInChildren<UITexture>();
			foreach( var widget in widgets )
			{
				widget.mainTexture = texture;
			}
		}
		
		/// <summary>
		/// A null go or null text leaves the label untouched; any other object is shown through
		/// ToString, so SetLabel(go, 42) displays "42".
		/// </summary>
		public static void SetLabel( GameObject go, object text ) {
			if( go != null )
			{
				var label = go.GetComponent<UILabel>();
				if( label != null && text != null )
				{
					label.text = text.ToString();
				}
			}
		}
		/// <summary>
		/// Same as the overload above but on the child found by name; unlike it, go itself is not
		/// null-checked.
		/// </summary>
		public static void SetLabel( GameObject go, string name, object text )
		{
			var child = go.transform.FindPath(name);
			if( child != null )
			{
				var label = child.GetComponent<UILabel>();
				if( label != null && text != null )
				{
					label.text = text.ToString();
				}
			}
		}
		/// <summary>
		/// Resolves id to text through ParamManager.GetMessage and passes it on; if that returns
		/// null the label keeps its old text.
		/// </summary>
		public static void SetLabelById( GameObject go, string name, string id )
		{
			var paramManager = GameManager.GetInstance().GetParamManager();
			SetLabel( go, name, paramManager.GetMessage( id ) );
		}
		/// <summary>
		/// Changes only the main colour; SetLabelAndEffectColor also sets the effect colour.
		/// </summary>
		public static void SetLabelColor( GameObject go, string name, Color color )
		{
			var child = go.transform.FindPath(name);
			if( child != null )
			{
				var label = child.GetComponent<UILabel>();
				if( label != null )
				{
					label.color = color;
				}
			}
		}
		public static void SetLabelColor( GameObject go, Color color )
		{
						
			var label = go.GetComponent<UILabel>();
			if( label != null )
			{
				label.color = color;
			}
			
		}
		
		/// <summary>
		/// Writes text to every UILabel under go, inactive ones included; unlike SetLabel, a null
		/// text is assigned rather than skipped.
		/// </summary>
		public static void SetLabelInChildren( GameObject go, string text )
		{
			if( go == null )return;
			
			var labels = go.GetComponentsInChildren<UILabel>(true);
			foreach( var label in labels )
			{
				label.text = text;
			}
		}
		
		/// <summary>
		/// Reads only the first UILabel found on go or an active descendant; returns null when go
		/// is null or no label is found.
		/// </summary>
		public static string GetLabelInChildren( GameObject go )
		{
			if( go == null )return null;
			
			var label = go.GetComponentInChildren<UILabel>();
			if( label == null )return null;
			
			return label.text;
		}
		
		public static void SetLabelInChildrenById( GameObject go, string messageId )
		{
			var paramManager = GameManager.GetInstance().GetParamManager();
			string text = paramManager.GetMessage(messageId);
			SetLabelInChildren( go, text );
		}
		
		/// <summary>
		/// Gradient is switched off first so the flat colour is what each label shows; only active
		/// labels are changed.
		/// </summary>
		public static void SetLabelColorInChildren( GameObject go, Color color )
		{
			if( go == null )return;
			
			var labels = go.GetComponentsInChildren<UILabel>();
			foreach( var label in labels )
			{
				label.applyGradient = false;
				label.color = color;
			}
		}
		
		public static void SetSpriteColorInChildren( GameObject go, Color color )
		{
			if( go == null )return;
			
			var widgets = go.GetComponentsInChildren<UISprite>();
			foreach( var widget in widgets )
			{
				widget.color = color;
			}
		}
		
		/// <summary>
		/// The reverse of SetLabelColorInChildren: the base colour is reset from a fixed hex value,
		/// then the gradient is turned on with the given top and bottom colours.
		/// </summary>
		public static void SetLabelGradientColorInChildren( GameObject go, Color top, Color bottom )
		{
			if( go == null )return;
			
			var labels = go.GetComponentsInChildren<UILabel>();
			foreach( var label in labels )
			{
				label.color = FSColorUtility.ToColor("FFFFFFFF");
				label.applyGradient = true;
				label.gradientTop = top;
				label.gradientBottom = bottom;
			}
		}
		/// <summary>
		/// Sets only the effect colour of each active label; the main colour is unchanged.
		/// </summary>
		public static void SetLabelOutlineColorInChildren( GameObject go, Color color )
		{
			if( go == null )return;
			
			var labels = go.GetComponentsInChildren<UILabel>();
			foreach( var label in labels )
			{
				label.effectColor = color;
			}
		}
		
		
		/// <summary>
		/// Reports activeSelf of the named child, so a child that is itself active under an
		/// inactive parent still returns true; a missing child returns false.
		/// </summary>
		public static bool GetActive( GameObject go, string name )
		{
			var child = go.transform.FindPath(name);
			if( child != null )
			{
				return child.gameObject.activeSelf;
			}
			
			return false;
		}
		
		public static void SetActive( GameObject go, string name, bool isActive )
		{
			var child = go.transform.FindPath(name);
			if( child != null )
			{
				child.gameObject.SetActive( isActive );
			}
		}
		
		/// <summary>
		/// Searches the scene with GameObject.Find, which only finds active objects, so this cannot
		/// turn an inactive object back on.
		/// </summary>
		public static void SetActive( string name, bool isActive )
		{
			var g = GameObject.Find( name );
			if( g != null )
			{
				g.SetActive( isActive );
			}	
		}
		
		
		/// <summary>
		/// Appends callback to onClick without removing existing handlers; call ClearButtonAction
		/// first to replace them.
		/// </summary>
		public static void SetButtonAction( GameObject go, EventDelegate.Callback callback )
		{
			var button = go.GetComponent<UIButton>();
			if( button != null )
			{
				EventDelegate.Add( button.onClick, callback );
			}
		}

		/// <summary>
		/// Removes every handler in onClick.
		/// </summary>
		public static void ClearButtonAction( GameObject go )
		{
			var button = go.GetComponent<UIButton>();
			if( button != null )
			{
				button.onClick.Clear();
			}
		}

		public static void SetButtonAction( GameObject go, string name, EventDelegate.Callback callback )
		{
			var child = go.transform.FindPath(name);
			if( child != null )
			{
				SetButtonAction( child.gameObject, callback );
			}
		}
		
		public static void SetButtonEnabled( GameObject go, string name, bool enabled )
		{
			var child = go.transform.FindPath(name);
			if( child != null )
			{
				var button = child.GetComponent<UIButton>();
				if( button != null )
				{
					button.isEnabled = enabled;
				}
			}
		}
		
		public static void SetButtonEnabled( GameObject go, bool enabled )
		{
			var button = go.GetComponent<UIButton>();
			if( button != null )
			{
				button.isEnabled = enabled;
			}
		}

		/// <summary>
		/// Same as SetButtonEnabled, but for a MhtbButton component.
		/// </summary>
		public static void SeMhtbtButtonEnabled( GameObject go, bool enabled )
		{
			var button = go.GetComponent<MhtbButton>();
			if( button != null )
			{
				button.isEnabled = enabled;
			}
		}

		
		/// <summary>
		/// Null go or null callback does nothing. By default inactive buttons are included, so
		/// buttons shown later already carry the callback.
		/// </summary>
		public static void SetButtonActionInChildren( GameObject go, EventDelegate.Callback callback, bool includeInactive = true )
		{
			if( go == null )return;
			if( callback == null )return;
			
			var buttons = go.GetComponentsInChildren<UIButton>(includeInactive);
			foreach( var button in buttons )
			{
				
				EventDelegate.Add( button.onClick, callback );
			}
		}
		
		/// <summary>
		/// Covers both UIButton and ButtonHandler components, inactive ones included, so one call
		/// switches both kinds of tappable element under go.
		/// </summary>
		public static void SetButtonEnabledInChildren( GameObject go, bool enabled )
		{
			if( go == null )return;
			
			//---------------------
			// NGUI
			var buttons = go.GetComponentsInChildren<UIButton>(true);
			foreach( var button in buttons )
			{
				button.isEnabled = enabled;
			}

			var handlers = go.GetComponentsInChildren<ButtonHandler>(true);
			foreach( var handler in handlers )
			{
				handler.SetTapEnabled( enabled );
			}
		}

		/// <summary>
		/// Subscribes action to onChange of every MhtbToggle under go, inactive ones included; null
		/// go or null action does nothing.
		/// </summary>
		public static void SetToggleActionInChildren( GameObject go, Action<bool> action )
		{
			if( go == null )return;
			if( action == null )return;
			
			var list = go.GetComponentsInChildren<MhtbToggle>(true);
			foreach( var toggle in list )
			{
				// Copying into t gives each closure its own toggle, so the action receives the
				// value of the toggle that fired.
				var t = toggle;
				EventDelegate.Add( t.onChange, () => { action.Call( t.value ); } );
			}
		}


		/// <summary>
		/// Enables or disables the T component on the named child, leaving the GameObject's active
		/// state alone.
		/// </summary>
		public static void SetActiveComponent<T>( GameObject go, string name, bool isActive ) where T : MonoBehaviour
		{
			var child = go.transform.FindPath(name);
			if( child != null )
			{
				var component = child.GetComponent<T>();
				if( component != null )
				{
					component.enabled = isActive;
				}
			}
		}

		
		// UIButtonが始めからアタッチしているwidgetだとdemotBoxColliderになって
		// UISpriteにbox colliderがProto1時代はアタッチしませんでした
		
		//Prefabで作ると
		//box ColliderとUIBUtton(+WidgetCollider)がアタッチされているとAwakeのときにSafeAddWidgetColliderが
		//走ってdemot BoxColliderとAlpha・・がアタッチされてしまう
		//でもMemoryMapみたいに(1014)box colliderがアタッチされていない場合は大丈夫
		//box Colliderがアタッチされていないと大丈夫になるため・・・
		public static void SafeAddWidgetCollider( GameObject go )
		{
			// Adds NGUI's widget collider only when go has no BoxCollider yet, so an existing
			// collider is kept as it is.
			if( go == null ) return;
			BoxCollider box = go.GetComponent<BoxCollider>();
			if( box == null)
			{
				NGUITools.AddWidgetCollider( go );
			}
		}

		/// <summary>
		/// Plain BoxCollider variant: adds a default collider only when none exists, without
		/// fitting it to a widget.
		/// </summary>
		public static void SafeAddBoxCollider( GameObject go )
		{
			if( go == null ) return;
			BoxCollider box = go.GetComponent<BoxCollider>();
			if( box == null)
			{
				go.AddComponent<BoxCollider>();
			}
		}

		/// <summary>
		/// Resizes the BoxCollider on each active UIWidget under go to the widget's size and
		/// centres it.
		/// </summary>
		public static void AutoFitWidgetCollider( GameObject go )
		{
			if( go == null )return;
			var widgets = go.GetComponentsInChildren<UIWidget>();
			foreach( var widget in widgets )
			{
				var widgetCollider = widget.GetComponent<BoxCollider>();
				// Widgets without a BoxCollider are skipped rather than given one.
				if( widgetCollider == null )continue;
				// The two-argument Vector3 constructor sets z to 0, so a 200x80 widget gets a
				// collider of size (200, 80, 0).
				widgetCollider.size = new Vector3( widget.localSize.x, widget.localSize.y );
				widgetCollider.center = Vector3.zero;
			}
		}
		
		/// <summary>
		/// Returns null when the named child or its UISprite is missing.
		/// </summary>
		public static UISprite GetSprite( GameObject go, string name )
		{
			var child = go.transform.FindPath(name);
			if( child != null )
			{
				var sprite = child.GetComponent<UISprite>();
				if( sprite != null )
				{
					return sprite;
				}
			}
			return null;
		}

		public static void ChangeAtlas( GameObject go, string name, UIAtlas atlas )
		{
			var child = go.transform.FindPath(name);
			if( child != null )
			{
				var sprite = child.GetComponent<UISprite>();
				if( sprite != null )
				{
					sprite.atlas = atlas;
				}
			}
		}
		
		/// <summary>
		/// Switches the named child's sprite within its current atlas; ChangeAtlas switches the
		/// atlas itself.
		/// </summary>
		public static void ChangeSprite( GameObject go, string name, string spriteName )
		{
			var child = go.transform.FindPath(name);
			if( child != null )
			{
				var sprite = child.GetComponent<UISprite>();
				if( sprite != null )
				{
					sprite.spriteName = spriteName;
				}
			}
		}
		
		public static void SetLabelEffectColor( GameObject go, Color color )
		{
							
			if( go == null )return;
			var label = go.GetComponent<UILabel>();
			if( label != null )
			{
				label.effectColor = color;
			}
			
		}
		
		/// <summary>
		/// Uses the same colour for both the effect and the main colour of go's own label.
		/// </summary>
		public static void SetLabelAndEffectColor( GameObject go, Color color )
		{
							
			if( go == null )return;
			var label = go.GetComponent<UILabel>();
			if( label != null )
			{
				label.effectColor = color;
				label.color = color;
			}
			
		}
		/// <summary>
		/// Touches only the first UILabel and the first UISprite found on go or an active
		/// descendant; SetColorInChildren covers all of them.
		/// </summary>
		public static void SetColor( GameObject go, Color color )
		{
							
			if( go == null )return;
			var label = go.GetComponentInChildren<UILabel>();
			if( label != null )
			{
				label.effectColor = color;
				label.color = color;
			}
			var sprite = go.GetComponentInChildren<UISprite>();
			if( sprite != null )
			{
				sprite.color = color;
			}
			
		}
		
		/// <summary>
		/// Every label, for effect and main colour, and every sprite under go, inactive ones
		/// included, gets the same colour.
		/// </summary>
		public static void SetColorInChildren( GameObject go, Color color )
		{
			if( go == null )return;
			
			var labels = go.GetComponentsInChildren<UILabel>(true);
			foreach( var label in labels )
			{
				label.effectColor = color;
				label.color = color;
			}
			var sprites = go.GetComponentsInChildren<UISprite>(true);
			foreach( var sprite in sprites )
			{
				sprite.color = color;
			}
		}
		
		/// <summary>
		/// Inactive objects are included. Each call starts from the colours left by the previous
		/// one, so repeated calls build on each other.
		/// </summary>
		public static void MultiplyRGBColorInChildren( GameObject go, float value = 1.0f )
		{
			if( go == null )return;
			
			var labels = go.GetComponentsInChildren<UILabel>(true);
			foreach( var label in labels )
			{
				label.effectColor = FSColorUtility.MultiplyRGB( label.effectColor, value );
				label.color = FSColorUtility.MultiplyRGB( label.color, value );
			}
			var sprites = go.GetComponentsInChildren<UISprite>(true);
			foreach( var sprite in sprites )
			{
				sprite.color = FSColorUtility.MultiplyRGB( sprite.color, value );
			}
		}
		
		
		
		
		/// <summary>
		/// Keeps each colour's RGB and replaces only alpha: with alpha 0.5 a sprite at (1, 0, 0, 1)
		/// becomes (1, 0, 0, 0.5). Inactive objects are included.
		/// </summary>
		public static void SetAlphaInChildren( GameObject go, float alpha )
		{
			if( go == null )return;
			
			var labels = go.GetComponentsInChildren<UILabel>(true);
			foreach( var label in labels )
			{
				// lableの場合　outlineColorをどうにかしないと残る
				
				Color col = label.effectColor;
				label.effectColor = new Color( col.r, col.g, col.b, alpha );
				
				col = label.color;
				label.color = new Color( col.r, col.g, col.b, alpha );
			}
			
			var sprites = go.GetComponentsInChildren<UISprite>(true);
			foreach( var sprite in sprites )
			{
				Color col = sprite.color;
				sprite.color = new Color( col.r, col.g, col.b, alpha );
			}
		}
		/// <summary>
		/// A null go or a go without a UISprite does nothing.
		/// </summary>
		public static void SetSpriteName( GameObject go, string spriteName )
		{
			if( go == null )return;
			
			var sprite = go.GetComponent<UISprite>();
			if( sprite == null )return;
			sprite.spriteName = spriteName;

		}
		public static void SetActive( GameObject go, bool value )
		{
			if( go == null )return;
			go.SetActive( value );
		}
		/// <summary>
		/// Replaces every occurrence, not just a suffix: "btn_off" and "btn_neg" both become
		/// "btn_on".
		/// </summary>
		public static string GetOnName( string name )
		{
			return name.Replace( "_off", "_on" ).Replace( "_neg", "_on" );
		}
		/// <summary>
		/// "_on" is replaced before "_neg", so "btn_on" and "btn_neg" both give "btn_off"; an "_on"
		/// inside the name is changed too, so "a_one_on" gives "a_offe_off".
		/// </summary>
		public static string GetOffName( string name )
		{
			return name.Replace( "_on", "_off" ).Replace( "_neg", "_off" );
		}
		public static string GetNegName( string name )
		{
			return name.Replace( "_on", "_neg" ).Replace( "_off", "_neg" );
		}
		/// <summary>
		/// go must not be null. Inactive tweens are included, so tweens under hidden children are
		/// switched as well.
		/// </summary>
		public static void SetEnabledTween( GameObject go, bool enabled )
		{
			var tweens = go.GetComponentsInChildren<UITweener>(true);
			foreach( var tween in tweens )
			{
				tween.enabled = enabled;
			}		
		}
		/// <summary>
		/// Hides by setting alpha to 0 and stopping tweens rather than deactivating objects;
		/// showing again sets alpha to 1, so any earlier partial alpha is lost.
		/// </summary>
		public static void SetVisible( GameObject go, bool visible )
		{
			float alpha = visible == true ? 1.0f : 0.0f;
			SetAlphaInChildren( go, alpha );
			SetEnabledTween( go, visible );
		}

		/// <summary>
		/// Uses go's parent, which must exist, adding a UITable to it if missing; repositionNow
		/// asks the table to lay out its children again.
		/// </summary>
		public static void TableSortInParent( GameObject go, UITable.Direction direction = UITable.Direction.Down )
		{
			Transform parent = go.transform.parent;
			UITable table = parent.GetComponent<UITable>();
			if( table == null )
			{
				table = parent.gameObject.AddComponent<UITable>();
			}
			table.direction = direction;
			table.repositionNow = true;
		}

		/// <summary>
		/// Grid counterpart of TableSortInParent; the grid keeps its existing settings, or defaults
		/// when it is newly added.
		/// </summary>
		public static void GridSortInParent( GameObject go )
		{
			Transform parent = go.transform.parent;
			
			UIGrid grid = parent.GetComponent<UIGrid>();
			if( grid == null )
			{
				grid = parent.gameObject.AddComponent<UIGrid>();
			}
			grid.repositionNow = true;
		}
		/// <summary>
		/// Accepts a Transform, a GameObject or any other Component and applies the layer to its
		/// GameObject through NGUITools.SetLayer; a null obj does nothing.
		/// </summary>
		public static void SetLayer( UnityEngine.Object obj, string layerName  )
		{
			int layer = LayerMask.NameToLayer( layerName );
			
			if( obj != null )
			{
				GameObject go = null;
				// Transform is itself a Component, so this branch yields the same GameObject the
				// Component branch would.
				if( obj is Transform )
				{
					var trans = obj as Transform;
					go = trans.gameObject;
				}
				else if( obj is GameObject )
				{
					go = obj as GameObject;
				}
				else if( obj is Component )
				{
					Component com = obj as Component;
					go = com.gameObject;
				}
				NGUITools.SetLayer( go, layer );
			}
		}

		//GameObject内にあるUITexture、UISprite、SpriteStudioからMaterialとTextureを探してReleaseする
		//ただしMemoryMapoで使っているGameObjectは引数で渡さないこと・・・
		public static void ReleaseObject( UnityEngine.Object obj )
		{
			// obj may be a GameObject, whose first UITexture, UISprite and
			// Script_SpriteStudio_PartsRoot found on it or an active descendant are used, or one
			// of those components passed directly; only one of each kind is handled.
			if (obj == null)return;

			UITexture uiTexture = null;
			UISprite uiSprite = null;
			Script_SpriteStudio_PartsRoot partsRoot = null;
			var go = obj as GameObject;

			// When obj is itself a UITexture, go is null and no child search is made.
			uiTexture = obj as UITexture;
			if (uiTexture == null && go != null)
			{
				uiTexture = go.GetComponentInChildren<UITexture>();
			}

			if( uiTexture != null )
			{
				Texture tex = uiTexture.mainTexture;
				if (tex != null)
				{
					Resources.UnloadAsset(tex);	
				}
			}

			uiSprite = obj as UISprite;
			if (uiSprite == null && go != null)
			{
				uiSprite = go.GetComponentInChildren<UISprite>();
			}

			if (uiSprite != null)
			{
				Texture tex = uiSprite.mainTexture;
				if (tex != null)
				{
					Resources.UnloadAsset(tex);	
				}
			}

			partsRoot = obj as Script_SpriteStudio_PartsRoot;
			if (partsRoot == null && go != null)
			{
				partsRoot = go.GetComponentInChildren<Script_SpriteStudio_PartsRoot>();
			}

			// Every material in TableMaterial is unloaded; a null table skips this step.
			if (partsRoot != null && partsRoot.TableMaterial != null)
			{
				foreach (var mat in partsRoot.TableMaterial)
				{
					//Textureも破棄されているっぽい
					Resources.UnloadAsset(mat);
				}
			}
		}
	}
}
