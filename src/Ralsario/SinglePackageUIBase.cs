/*
 * A UI view for the marker scene: the intro canvas and its button, the mute (suona), photo,
 * camera-flip and back buttons, the top-left ring, the intro content image and tips. The intro and
 * mute buttons are hidden by disabling their Image components, found lazily and cached. The back
 * button and intro canvas are hidden by deactivating their objects. Setintroduce swaps in a
 * marker's ring and content sprites and sizes the scroll area to fit the content.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Ralsario
{
    public class SinglePackageUIBase : MonoBehaviour
    {
        [SerializeField]
        private Canvas introduceCanvas;

        /// <summary>
        /// 介绍的原件
        /// </summary>
        public Button introduce;
        /// <summary>
        /// Cached on the first EnableIntroductBtn call.
        /// </summary>
        private Image introduceImage;

        /// <summary>
        /// 关闭介绍
        /// </summary>
        public Button introduceclose;

        /// <summary>
        /// 静音按钮
        /// </summary>
        public Button suona;
        /// <summary>
        /// Cached on the first EnableSuona call, after suona has been checked for null.
        /// </summary>
        private Image suonaImage;

        /// <summary>
        /// 拍照按钮
        /// </summary>
        public Button takephoto;

        /// <summary>
        /// 镜头反转
        /// </summary>
        public Button camerareverse;

        /// <summary>
        /// 返回按钮
        /// </summary>
        public Button backbtn;

        /// <summary>
        /// 左上角圆环
        /// </summary>
        [SerializeField]
        private Image ring;

        /// <summary>
        /// 介绍的内容
        /// </summary>

        [SerializeField]
        private Image content;

        /// <summary>
        /// Tips
        /// </summary>
        [SerializeField]
        private Image tips;

        /// <summary>
        /// This is the content image's parent, found on the first Setintroduce call and reused
        /// after that.
        /// </summary>
        RectTransform scrollviewContent;

        /// <summary>
        /// Hides the intro canvas, intro button and mute button. The controller's Start hides them
        /// again through the mediator.
        /// </summary>
        public virtual void Start()
        {
            EnableIntrocuceCanvas(false);
            EnableIntroductBtn(false);
            EnableSuona(false);
        }
        /// <summary>
        /// Returns without changes if either the ring or the content image is unassigned. The
        /// content parameter shadows the field, so this.content is the image and content is the new
        /// sprite.
        /// </summary>
        public void Setintroduce(Sprite ring, Sprite content)
        {
            if (this.ring == null || this.content == null)
            {
                return;
            }
            if (scrollviewContent == null)
            {
                scrollviewContent = this.content.transform.parent.GetComponent<RectTransform>();
            }
            // Scrolls back to the top and sets the content height to the sprite texture's pixel
            // height, keeping the width. For example, a texture 2048 pixels tall gives a height of
            // 2048.
            scrollviewContent.anchoredPosition = Vector2.zero;
            scrollviewContent.sizeDelta = new Vector2(scrollviewContent.sizeDelta.x, content.texture.height);
            this.ring.sprite = ring;
            this.content.sprite = content;

        }

        public void EnableIntrocuceCanvas(bool enable)
        {
            if (introduceCanvas == null)
            {
                return;
            }
            introduceCanvas.gameObject.SetActive(enable);
        }

        /// <summary>
        /// Only the Image is turned off, so the button object stays active.
        /// </summary>
        public void EnableIntroductBtn(bool enable)
        {
            if (introduceImage == null)
            {
                introduceImage = introduce.GetComponent<Image>();
            }
            introduceImage.enabled = enable;
        }

        /// <summary>
        /// Unlike the intro and mute buttons, the back button's whole object is activated or
        /// deactivated.
        /// </summary>
        public void EnableBackbtn(bool enable)
        {
            if (backbtn == null)
            {
                return;
            }
            backbtn.gameObject.SetActive(enable);
        }

        public void EnableTips(bool enable)
        {
            if (tips == null)
            {
                return;
            }
            tips.enabled = enable;
        }

        public void EnableSuona(bool enable)
        {
            if (suona == null)
            {
                return;
            }
            if (suonaImage == null)
            {
                suonaImage = suona.GetComponent<Image>();
            }
            suonaImage.enabled = enable;
        }
    }
}
