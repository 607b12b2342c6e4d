/*
 * Animates a four-panel level-up roulette: a pointer spins past its target, settles, lands on the
 * panel for the given level-up point, and then the roulette camera zooms in and out.
 * UpdateRoulette picks one of three spin styles by a weighted random draw and drives it one
 * MoveNext per frame. Each style drives RollPointer the same way for the fast spin. Spin steps
 * call FlashRoulettePanel so a panel flashes when the pointer enters it. State lives in coroutine
 * locals and in the passed-in cameras, sprite and arrow, and the finished coroutine yields the
 * chosen panel index as its last value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LevelUpRouletteDefine
{
    public class LevelUpRouletteHelper
    {
        /// <summary>
        /// 指針を回す演出
        /// </summary>
        public static IEnumerator RollPointer(GameObject arrowRoot, Camera lvupRouletteCamera, Camera sfxCamera, UISprite lvupArrow, Script_SpriteStudio_PartsRoot lvupRoulette, float bias, float fake)
        {
            // euler is kept negative and applied as the Z rotation, so the stop tests compare its
            // magnitude with fake.
            float euler = 0.0f;
            float speed = 1.0f;

            float zoomTime = 0.0f;
            float zoomSfxTime = 0.0f;
            while (Mathf.Abs(euler) < fake)
            {
            		float preEuler = euler;
                // At speed 1 the pointer turns 900 degrees per second (90 / 0.1 per unit of
                // deltaTime); the step is clamped so the last frame lands exactly on -fake, which
                // also ends the loop.
                euler += -90.0f * (Time.deltaTime * (speed / 0.1f));
                if (Mathf.Abs(euler) >= fake)
                {
                    euler = -fake;
                }
                arrowRoot.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, euler);

                // From a third of the spin onward, the roulette camera zooms from 540 to 500 and
                // the arrow grows from 1 to 1.1 over three seconds of play.
                if (Mathf.Abs(euler) >= fake/3) {
                	zoomTime += Time.deltaTime / 3;
                	
                	if (zoomTime < 1) {
                	  lvupRouletteCamera.orthographicSize = Mathf.Lerp(540, 500, zoomTime);
                	  float size = Mathf.Lerp(1, 1.1f, zoomTime);
                	  lvupArrow.transform.localScale = new Vector3(size, size, size);
                	}
                	
                	// Within the last 90 degrees speed is cut by 0.7 every frame and hits the 0.05
                	// floor on the ninth frame (0.7^8 ≈ 0.058, 0.7^9 ≈ 0.040), so the pointer
                	// creeps in at 45 degrees per second.
                	if (fake - Mathf.Abs(euler) < 90f){
                		speed *= 0.7f;
                	}
                	
                	
                }
                
                // Past 270 degrees the effect camera widens from 1 to 3 over two seconds, and
                // effect 34500 is spawned again on every frame rather than once.
                if (Mathf.Abs(euler) >= 270) {
                	zoomSfxTime += Time.deltaTime / 2;
                	
                	// 光
                  sfxCamera.orthographicSize = Mathf.Lerp(1, 3, zoomSfxTime);

          				SfxManager sfxManager = GameManager.GetInstance() != null ? GameManager.GetInstance().GetSfxManager() : null;
          				
          				SfxDefines.SFX_INIT_PARAM initSfxParam = new SfxDefines.SFX_INIT_PARAM();
          				 
          				initSfxParam.generateMode = SfxDefines.GENERATE_MODE.ASSET_BUNDLE;
          				initSfxParam.quat = Quaternion.identity;
          				initSfxParam.pos = new Vector3(0, 0, 0);
          				initSfxParam.layerName = "Sfx";
          				initSfxParam.sfxId = 34500;
          				 
          				// エフェクト生成
          				sfxManager.GenerateSfx(initSfxParam, null, null);

                	
                }
                
                // preEuler holds the angle before this frame's step, so the panel check sees the
                // arc crossed in this frame.
                FlashRoulettePanel(lvupRoulette, preEuler, euler);

                // Every caller in this class passes bias 1, so speed changes only through the 0.7
                // slowdown above; the floor stops a smaller bias from stalling the loop.
                speed *= bias;
                if (speed <= 0.05f)
                {
                    speed = 0.05f;
                }

                yield return null;
            }
        }

        /// <summary>
        /// 指針を回す演出 通常
        /// </summary>
        public static IEnumerator RollPointerNormal(GameObject arrowRoot, Camera lvupRouletteCamera, Camera sfxCamera, UISprite lvupArrow, Script_SpriteStudio_PartsRoot lvupRoulette, float bias, int upPoint)
        {
            float count=0.0f;
            float fake=0.0f;
            float euler = 0.0f;
            float speedTime = 0.0f;

          // The variant comes from the clock's seconds, not a random generator: even seconds
          // overshoot the target by 40 degrees, odd seconds stop 40 short.
          int r = System.DateTime.Now.Second % 2;
                
          if (r == 0) {
              // count is the final angle: one turn, 90 per point above one, 45 to centre the
              // quadrant, and two spare turns; for upPoint 2 that is 1215, so fake is 1255 or
              // 1175.
              count = 360 + 90*(upPoint-1) + 45.0f + 720;
              fake = count + 40;
          }
          else {
              count = 360 + 90*(upPoint-1) + 45.0f + 720;
              fake = count - 40;
          }

            IEnumerator updateRoulette = RollPointer(arrowRoot, lvupRouletteCamera, sfxCamera, lvupArrow,lvupRoulette, 1, fake);
            while (updateRoulette.MoveNext())
            {
                yield return null;
            }

            speedTime = 0.0f;
            while (true)
            {
                // Eases from fake to count over 0.3 seconds; euler is computed before speedTime
                // advances, so the last frame stops just short of count, and UpdateRoulette snaps
                // the final angle afterward.
                euler = -Mathf.SmoothStep(fake, count, speedTime);

                speedTime += (Time.deltaTime / 0.3f);

                arrowRoot.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, euler);

                if (speedTime >= 1.0f)
                {
                    break;
                }
                yield return null;
            }
        }

        /// <summary>
        /// 指針を回す演出 戻りあり
        /// </summary>
        public static IEnumerator RollPointerBack(GameObject arrowRoot, Camera lvupRouletteCamera, Camera sfxCamera, UISprite lvupArrow, Script_SpriteStudio_PartsRoot lvupRoulette, float bias, int upPoint)
        {
            float count=0.0f;
            float fake=0.0f;
            float fake2=0.0f;
            float euler = 0.0f;
            float speedTime = 0.0f;
            
            // r and fakeRand come from the same second, so an even second (overshoot) always gives
            // fakeRand 1 or 3 and an odd second gives 2 or 4.
            int r = System.DateTime.Now.Second % 2;
            int fakeRand = System.DateTime.Now.Second % 4 + 1;
                
            if (r == 0) {
                // With one spare turn fewer than the other styles, fake2 sits fakeRand quarter
                // turns past count; for upPoint 1 and fakeRand 2, count is 765, fake2 945, and
                // fake 985 or 905.
                count = 360 + 90*(upPoint-1) + 45.0f + 360;
                fake2 = count + (90*fakeRand);
                fake = fake2 + 40;
            }
            else {
                count = 360 + 90*(upPoint-1) + 45.0f + 360;
                fake2 = count + (90*fakeRand);
                fake = fake2 - 40;
            }

            IEnumerator updateRoulette = RollPointer(arrowRoot, lvupRouletteCamera, sfxCamera, lvupArrow,lvupRoulette, 1, fake);
            while (updateRoulette.MoveNext())
            {
                yield return null;
            }

            speedTime = 0.0f;
            while (true)
            {
                // Settles from the overshoot onto fake2, one to four panels beyond the real
                // target, in 0.3 seconds.
                euler = -Mathf.SmoothStep(fake, fake2, speedTime);

                speedTime += (Time.deltaTime / 0.3f);

                arrowRoot.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, euler);

                if (speedTime >= 1.0f)
                {
                    break;
                }
                yield return null;
            }

            // ちょっとまつ
            speedTime = 0.0f;
            // Holds the pointer still for one second before it runs back.
            while (true)
            {
                speedTime += (Time.deltaTime / 1);

                if (speedTime >= 1.0f)
                {
                    break;
                }
                yield return null;
            }


            speedTime = 0.0f;

            // 戻る
            while (true)
            {
            		float preEuler = euler;
                // Runs back linearly from fake2 to count over fakeRand * 2 seconds, e.g. 180
                // degrees in four seconds when fakeRand is 2, so every run-back moves at 45
                // degrees per second.
                euler = -Mathf.Lerp(fake2, count, speedTime);

                speedTime += (Time.deltaTime / (fakeRand*2.0f));

                arrowRoot.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, euler);
                
                // 当たってるパネルの点滅
                FlashRoulettePanel(lvupRoulette, preEuler, euler);
                
                 // 光る斜線発生
              	FlashLine();

				// "ピキーン"
                sfxCamera.orthographicSize = Mathf.Lerp(3, 4, speedTime);
				// Together with FlashLine this spawns effect 34500 twice per frame while the
				// pointer runs back.
				SfxManager sfxManager = GameManager.GetInstance() != null ? GameManager.GetInstance().GetSfxManager() : null;
				SfxDefines.SFX_INIT_PARAM initSfxParam = new SfxDefines.SFX_INIT_PARAM();
				initSfxParam.generateMode = SfxDefines.GENERATE_MODE.ASSET_BUNDLE;
				initSfxParam.quat = Quaternion.identity;
				initSfxParam.pos = new Vector3(0, 0, 0);
				initSfxParam.layerName = "Sfx";
				initSfxParam.sfxId = 34500;
				sfxManager.GenerateSfx(initSfxParam, null, null);

                if (speedTime >= 1.0f)
                {
                    break;
                }
                yield return null;
            }
        }

        /// <summary>
        /// 指針を回す演出 戻り+ぷるん
        /// </summary>
        public static IEnumerator RollPointerPurupuru(GameObject arrowRoot, Camera lvupRouletteCamera, Camera sfxCamera, UISprite lvupArrow, Script_SpriteStudio_PartsRoot lvupRoulette, float bias, int upPoint)
        {
            float count = 0.0f;
            float fake = 0.0f;
            float euler = 0.0f;
            float speedTime = 0.0f;

            // Five variants from the clock's seconds; each leaves fake off count by 40, 50 or 5
            // degrees and never by zero, so the wobble block below always runs.
            int r = System.DateTime.Now.Second % 5;
            if (r == 0)
            {
                count = 360 + 90 * (upPoint - 1) + 45.0f + 720;
                float rr = 40;
                if ((System.DateTime.Now.Second % 2) == 0)rr = -rr;
                fake = count + rr;
            }
            else if (r == 1)
            {
                count = 360 + 90 * (upPoint - 1) + 45.0f + 720;
                fake = count + 50;
            }
            else if (r == 2)
            {
	              // Undershoot variants with upPoint 1 add a third spare turn, making count 1485
	              // instead of 1125.
	              if (upPoint != 1)
	              {
	                  count = 360 + 90 * (upPoint - 1) + 45.0f + 720;
	                  fake = count - 50;
	              }
	              else
	              {
	                  count = 360 + 90 * (upPoint - 1) + 45.0f + 1080;
	                  fake = count - 50;
	              }
            }
            else if (r == 3)
            {
                count = 360 + 90 * (upPoint - 1) + 45.0f + 720;
                fake = count + 5;
            }
            else
            {
	              if (upPoint != 1)
	              {
	                  count = 360 + 90 * (upPoint - 1) + 45.0f + 720;
	                  fake = count - 5;
	              }
	              else
	              {
	                  count = 360 + 90 * (upPoint - 1) + 45.0f + 1080;
	                  fake = count - 5;
	              }
            }

            IEnumerator updateRoulette = RollPointer(arrowRoot, lvupRouletteCamera, sfxCamera, lvupArrow,lvupRoulette, 1, fake);
            while (updateRoulette.MoveNext())
            {
                yield return null;
            }
            arrowRoot.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, -fake);
						if (count != fake)
						{
							//ぷるん
							float purupuru = fake + 30.0f;
							// The swing target lies 30 degrees past fake on the side away from
							// count: an overshoot swings further out, an undershoot further back.
							if (count > fake)
							{
								purupuru = fake - 30.0f;
							}
							float deltaTimeSpeed = 0.1f;
							// Four swings alternate between the two ends by swapping fake and
							// purupuru, lasting 0.1, 0.2, 0.3 and 0.4 seconds; after the even
							// number of swaps the pointer is back at the original fake.
							for (int i = 0; i < 4; ++i)
							{
								speedTime = 0.0f;
								while (true)
								{
									float preEuler = euler;
									euler = -Mathf.SmoothStep(fake, purupuru, speedTime);
									speedTime += (Time.deltaTime / deltaTimeSpeed);
									arrowRoot.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, euler);
									// 当たってるパネルの点滅
									FlashRoulettePanel(lvupRoulette, preEuler, euler);
									// 光る斜線発生
									FlashLine();
									if (speedTime >= 1.0f)
									{
										break;
									}
									yield return null;
								}
								deltaTimeSpeed += 0.1f;
								float change = fake;
								fake = purupuru;
								purupuru = change;
							}
							// 止まる
							speedTime = 0.0f;
							while (true)
							{
								float preEuler = euler;
								// The start is the current angle, so each frame closes a
								// SmoothStep share of the remaining gap and the pointer eases onto
								// count within 0.3 seconds.
								euler = -Mathf.SmoothStep(-euler, count, speedTime);
								speedTime += (Time.deltaTime / 0.3f);
								arrowRoot.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, euler);
								// 当たってるパネルの点滅
								FlashRoulettePanel(lvupRoulette, preEuler, euler);
								if (speedTime >= 1.0f)
								{
									break;
								}
								yield return null;
							}
						}
        }


        /// <summary>
        /// Spawns effect 34500 at the origin with no rotation on the "Sfx" layer through the game's
        /// effect manager; the run-back and wobble loops call it every frame.
        /// </summary>
        public static void FlashLine()
        {
            // 光る斜線発生
          	SfxManager sfxManager = GameManager.GetInstance() != null ? GameManager.GetInstance().GetSfxManager() : null;
      				SfxDefines.SFX_INIT_PARAM initSfxParam = new SfxDefines.SFX_INIT_PARAM();
      				initSfxParam.generateMode = SfxDefines.GENERATE_MODE.ASSET_BUNDLE;
      				initSfxParam.quat = Quaternion.identity;
      				initSfxParam.pos = new Vector3(0, 0, 0);
      				initSfxParam.layerName = "Sfx";
      				initSfxParam.sfxId = 34500;
      				sfxManager.GenerateSfx(initSfxParam, null, null);
        }

        public static void FlashRoulettePanel(Script_SpriteStudio_PartsRoot rouletteSpriteStudio, float preAngle, float afterAngle)
        {
            // Angles are folded into 0–360 by magnitude, so the negative spin and any number of
            // full turns map onto the same four quadrants.
            float pre = Mathf.Abs(preAngle) % 360;
            float after = Mathf.Abs(afterAngle) % 360;
            bool flag = true;
            int startFrame = -1;
            int endFrame = -1;
            // A flash fires only when the pointer enters a quadrant it was not in on the previous
            // frame: pre 359 and after 2 play frames 108–113, while two angles both inside 0–90
            // play nothing. If one frame skips past a quadrant, only the quadrant it lands in
            // flashes.
            if (!(0.0f <= pre && pre <= 90.0f) && 0.0f <= after && after <= 90.0f) {
                startFrame = 108;
                endFrame   = 113;
            }
            else if (!(90.0f <= pre && pre <= 180) && 90.0f <= after && after <= 180) {
                startFrame = 114;
                endFrame   = 119;
            }
            else if (!(180.0f <= pre && pre <= 270) && 180.0f <= after && after <= 270) {
                startFrame = 120;
                endFrame   = 125;
            }
            else if (!(270.0f <= pre && pre <= 360) && 270.0f <= after && after <= 360) {
                startFrame = 126;
                endFrame   = 131;
            }
            else {
                flag = false;
            }

            if (flag) {
                // Subtracting 160 leaves every end 155 below its start (113 becomes -47), the same
                // start/end gap UpdateRoulette uses for the roulette's base animation.
                endFrame -= 160;
                rouletteSpriteStudio.AnimationStop();
                rouletteSpriteStudio.OffsetFrameStart = startFrame;
                rouletteSpriteStudio.OffsetFrameEnd   = endFrame;
                rouletteSpriteStudio.AnimationPlay();

                // Sound effect 225 plays once per quadrant entered.
                SoundManager.GetInstance().GenerateSE(225, 0.0f, false);
            }
        }

        public static IEnumerator UpdateRoulette(HERO_LEVEL_UP_INFO levelInfo, Script_SpriteStudio_PartsRoot m_lvupRoulette, GameObject m_arrowRoot, Camera m_lvupRouletteCamera, Camera m_sfxCamera, UISprite m_lvupArrow)
        {
            // Reads the point of the latest level-up, so levelUpCount must be between 1 and the
            // list length; because this overload returns the inner iterator without yielding, the
            // lookup happens at call time, before the first MoveNext.
            int upPoint = levelInfo.levelUpPointList[levelInfo.levelUpCount - 1];
            return UpdateRoulette(upPoint, m_lvupRoulette, m_arrowRoot, m_lvupRouletteCamera, m_sfxCamera, m_lvupArrow);
        }
        public static IEnumerator UpdateRoulette(int upPoint, Script_SpriteStudio_PartsRoot m_lvupRoulette, GameObject m_arrowRoot, Camera m_lvupRouletteCamera, Camera m_sfxCamera, UISprite m_lvupArrow)
        {
            int start = 108;
            int end = start-155;
            m_lvupRoulette.OffsetFrameStart = start;
            m_lvupRoulette.OffsetFrameEnd = end;
            m_lvupRoulette.AnimationPlay();

            // The resting angle is one turn plus 45 + 90 * (upPoint - 1); upPoint 3 gives 585,
            // i.e. 225 degrees, the centre of the 180–270 quadrant, and upPoint 5 would wrap onto
            // the same quadrant as 1.
            float loop = 360 + 90 * (upPoint-1)+ 45;

            // Cumulative weights: a draw below 20 picks the wobble style, 20–39 the run-back
            // style, and anything higher the plain style.
            int[] rate = { 20, 20, 60 };

            int r = FSRandom.Range(0, 100);
            int temp = 0;
            int ptSelect = 0;
            for (int i = 0; i < rate.Length; ++i)
            {
                temp += rate[i];
                if (r < temp)
                {
                    ptSelect = i;
                    break;
                }
            }

            if (ptSelect == 0)
            {
                // Each style is stepped one MoveNext per frame, so its frame pacing is kept and
                // any value it yields is dropped.
                IEnumerator updateRoulette = RollPointerPurupuru(m_arrowRoot, m_lvupRouletteCamera, m_sfxCamera, m_lvupArrow, m_lvupRoulette, 1, upPoint);
                while (updateRoulette.MoveNext())
                {
                    yield return null;
                }
            }
            else if (ptSelect == 1)
            {
                IEnumerator updateRoulette = RollPointerBack(m_arrowRoot, m_lvupRouletteCamera, m_sfxCamera, m_lvupArrow, m_lvupRoulette, 1, upPoint);
                while (updateRoulette.MoveNext())
                {
                    yield return null;
                }
            }
            else
            {
                IEnumerator updateRoulette = RollPointerNormal(m_arrowRoot, m_lvupRouletteCamera, m_sfxCamera, m_lvupArrow, m_lvupRoulette, 1, upPoint);
                while (updateRoulette.MoveNext())
                {
                    yield return null;
                }
            }
            // 回転しきる

            m_arrowRoot.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, -loop);

            //勝利
            m_sfxCamera.orthographicSize = 1.0f;

            // Zooms the roulette camera from 500 to 300 and the arrow from 1.2 to 1.5 in 0.2
            // seconds, then forces the exact end values because the last lerp step falls short of
            // 1.
            float zoomTime = 0.0f;
            while (true)
            {
                zoomTime += Time.deltaTime / 0.2f;

                if (zoomTime < 1.0f)
                {
                	m_lvupRouletteCamera.orthographicSize = Mathf.Lerp(500, 300, zoomTime);
                	float size = Mathf.Lerp(1.2f, 1.5f, zoomTime);
                	m_lvupArrow.transform.localScale = new Vector3(size, size, size);

                    yield return null;
                }
                else
                {
                    m_lvupRouletteCamera.orthographicSize = 300;
                    float size = 1.5f;
                    m_lvupArrow.transform.localScale = new Vector3(size, size, size);
                    break;
                }
            }

				// 光
				SoundManager.GetInstance().GenerateSE(257, 0f, false);

            // Reverses the zoom, back to 540 and scale 1, in another 0.2 seconds after sound
            // effect 257.
            zoomTime = 0.0f;
            while (true)
            {
                zoomTime += Time.deltaTime / 0.2f;

                if (zoomTime < 1.0f)
                {
                    m_lvupRouletteCamera.orthographicSize = Mathf.Lerp(300, 540, zoomTime);
                    float size = Mathf.Lerp(1.5f, 1.0f, zoomTime);
                    m_lvupArrow.transform.localScale = new Vector3(size, size, size);
                    
                    yield return null;
                }
                else
                {
                    m_lvupRouletteCamera.orthographicSize = 540;
                    float size = 1.0f;
                    m_lvupArrow.transform.localScale = new Vector3(size, size, size);
                    break;
                }
            }

						// Yielded last, so after the final MoveNext the caller reads Current to
						// get the panel index; upPoint 3 gives 2.
						int arrowIndex = upPoint-1;
						yield return arrowIndex;
        }
		}
}
