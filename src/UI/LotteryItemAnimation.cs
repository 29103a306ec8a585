/*
 * Animates one drawn award item: in Start it picks particles and a coloured light from the icon
 * sprite name, then, unless only one award is shown, tweens the item into its grid slot while
 * scaling it up and back. Tween completion callbacks play the pickup sound and start the
 * scale-down. Disabling the object snaps it to full scale at its slot and stops tweens.
 */
using UnityEngine;

namespace UI
{
    public class LotteryItemAnimation : MonoBehaviour
    {
        public LotteryAwardDataController dataController;

        public ParticleSystem normalParticle;

        public ParticleSystem motorParticle;

        public UISprite sprLight;

        private Vector3 endPosition;

        private void Start()
        {
            transform.localScale.Set(0, 0, 0);
            if (dataController.Icon.spriteName.Contains("Icon_Motor"))
            {
                motorParticle.gameObject.SetActive(true);
                sprLight.gameObject.SetActive(true);
                sprLight.color = Color.green;
            }
            else if (dataController.Icon.spriteName.Equals("Icon_UI_More_Gem"))
            {
                normalParticle.gameObject.SetActive(true);
                sprLight.gameObject.SetActive(true);
                sprLight.color = Color.blue;
            }
            else
            {
                normalParticle.gameObject.SetActive(true);
                sprLight.gameObject.SetActive(false);
            }
            // With a single award, endPosition stays the zero vector, so OnDisable places the item
            // at its local origin.
            if (LotteryAwardShowController.instance.onlyOne)
            {
                return;
            }
            // Slots form two rows of five, 160 units apart from x -320: ids 0 to 4 sit at y 110,
            // ids 5 and up at y -90; e.g. id 7 lands at x 0, y -90.
            endPosition = ((dataController.AwardId >= 5) ? new Vector3(-320f + 160 * (dataController.AwardId - 5), -90f, 0f) : new Vector3(-320f + 160 * dataController.AwardId, 110f, 0f));
            MoveToPosition();
        }

        private void MoveToPosition()
        {
            iTween.MoveTo(base.gameObject, iTween.Hash(new object[] { 
            "x", endPosition.x, 
            "y", endPosition.y, 
            "z", endPosition.z, 
            "islocal", true, 
            "time", 0.3f, 
            "oncomplete", "PlaySound"
        }));
            // The scale-up to 1.3 runs alongside the 0.3 second move; ResetScale then brings it
            // back to 1 over another 0.3 seconds.
            iTween.ScaleTo(base.gameObject, iTween.Hash(new object[] { 
            "x", 1.3f, 
            "y", 1.3f, 
            "z", 1.3f, 
            "time", 0.3f, 
            "oncomplete", "ResetScale"
        }));
        }

        private void PlaySound()
        {
            SoundManager.instance.PlayGetItem();
        }

        private void ResetScale()
        {
            iTween.ScaleTo(base.gameObject, iTween.Hash(new object[] { 
            "x", 1f, 
            "y", 1f, 
            "z", 1f, 
            "time", 0.3f
        }));
        }

        private void OnDisable()
        {
            base.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            base.gameObject.transform.localPosition = endPosition;
            iTween.Stop();
        }
    }
}
