/*
 * Moves a picnic car through three stages, one stage per RunStage call. In each stage the car
 * drives to the next waypoint with spinning wheels and a bouncing body, and the stage changes
 * which cats and cargo are visible. Awake fills the stage list, and currentStage picks both the
 * stage and its waypoint, so wps needs an entry for each stage. currentStage grows only as the
 * last step of a stage coroutine, so RunStage must not be called again until that stage's Callback
 * has fired. Each stage calls carRunCallback when the car starts to move and Callback when its
 * visual work ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Coloring.Picnic
{
    public class PicnicCarController : MonoBehaviour
    {
        [SerializeField]
        private List<Animations.SpriteGroup> cargo = new List<Animations.SpriteGroup>();

        [SerializeField]
        private List<Animations.SpriteGroup> outCargo = new List<Animations.SpriteGroup>();

        [SerializeField]
        private List<Animations.SpriteGroup> staticCargo = new List<Animations.SpriteGroup>();

        [SerializeField]
        private List<CharacterPicnicAnimaController> picnicCharacters = new List<CharacterPicnicAnimaController>();

        [Header("Car parts")]
        [SerializeField]
        private List<Transform> wheel;
        [SerializeField]
        private Transform basePart;
        [SerializeField]
        private List<Transform> wps;
        /// <summary>
        /// Indexes both stages and wps. It is incremented after Callback, so calling RunStage from
        /// inside Callback would start the same stage again.
        /// </summary>
        private int currentStage = 0;
        /// <summary>
        /// Each entry takes (carRunCallback, Callback) and returns the coroutine that RunStage
        /// starts.
        /// </summary>
        private List<Func<Action, Action, IEnumerator>> stages;

        [Header("Cats In Car")]
        [SerializeField]
        private tk2dSprite papaInCar;
        [SerializeField]
        private tk2dSprite mamaInCar;
        [SerializeField]
        private PicnicCatsCommonAnim korzInCar, candyInCar, kompotInCar;

        [Header("Cats On First Screen")]
        [SerializeField]
        private PicnicCatsCommonAnim papaFirstScreen;
        [SerializeField]
        private PicnicCatsCommonAnim mamaFirstScreen;

        [Header("Second Screen")]
        [SerializeField]
        private PapaFixerController papaFixer;

        [Header("Last Animation")]
        [SerializeField]
        private Transform parkingPoint;
        [SerializeField]
        private Animations.SpriteGroup carspriteGroup;

        [Header("Settings")]
        [SerializeField]
        private float carPulseAmplitude = 1;
        [SerializeField]
        private int carPulseCount = 10;
        /// <summary>
        /// Added to each wheel as a negative z rotation once per stage.
        /// </summary>
        [SerializeField]
        private float degreeForWheel = 360f;
        [SerializeField]
        private float timeTransition = 4f;
        [Header("Sounds")]
        [SerializeField]
        private string carSfx = "car_start";

        private void Awake()
        {
            stages = new List<Func<Action, Action, IEnumerator>>()
            {
                FirstStage,
                SecondStage,
                ThirdStage
            };
        }

        public void RunStage(Action carRunCallback, Action Callback)
        {
            StartCoroutine(stages[currentStage].Invoke(carRunCallback, Callback));
        }

        IEnumerator FirstStage(Action carRunCallback, Action Callback)
        {
            mamaFirstScreen.Hide();
            papaFirstScreen.Hide();

            // The parents fade in over 1 s. The wait below matches that fade, so they are visible
            // before the car leaves.
            papaInCar.SetAlpha(1, 1);
            mamaInCar.SetAlpha(1, 1);

            yield return new WaitForSeconds(1);
            carRunCallback?.Invoke();
            SoundManager.PlaySound(carSfx);
            // SetParent keeps the world position. Tweening the local position to zero then slides
            // the car onto this stage's waypoint.
            transform.SetParent(wps[currentStage]);
            transform.DOLocalMove(Vector3.zero, timeTransition).SetEase(Ease.InOutCubic);

            wheel.ForEach(delegate (Transform a)
            {
                a.DOLocalRotate(new Vector3(0, 0, -degreeForWheel), timeTransition, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic);
            });

            // Each yoyo loop is one leg of a bounce. With the defaults 4 s and 10, each leg takes
            // 0.2 s, giving 5 dips over 2 s in total. An even count leaves basePart back at its
            // start.
            basePart.DOLocalMoveY(basePart.localPosition.y - carPulseAmplitude, (timeTransition / carPulseCount) / 2f).SetLoops(carPulseCount, LoopType.Yoyo).SetEase(Ease.Linear);
            yield return new WaitForSeconds(timeTransition);

            // Papa fades out of the car as papaFixer appears, and the next stage reverses this
            // swap.
            papaInCar.SetAlpha(0, 1);
            papaFixer.gameObject.SetActive(true);
            papaFixer.Show();
            yield return new WaitForSeconds(1);
            Callback?.Invoke();
            // Advanced after Callback, so the next RunStage call moves the car to the next
            // waypoint.
            currentStage++;
        }

        IEnumerator SecondStage(Action carRunCallback, Action Callback)
        {
            papaInCar.SetAlpha(1, 1);
            papaFixer.Hide();
            yield return new WaitForSeconds(1);
            carRunCallback?.Invoke();
            SoundManager.PlaySound(carSfx);
            transform.SetParent(wps[currentStage]);
            transform.DOLocalMove(Vector3.zero, timeTransition, false).SetEase(Ease.InOutCubic);

            wheel.ForEach(delegate (Transform a)
            {
                a.DOLocalRotate(new Vector3(0, 0, -degreeForWheel), timeTransition, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic);
            });

            basePart.DOLocalMoveY(basePart.localPosition.y - carPulseAmplitude, (timeTransition / carPulseCount) / 2f).SetLoops(carPulseCount, LoopType.Yoyo).SetEase(Ease.Linear);
            yield return new WaitForSeconds(timeTransition);

            Callback?.Invoke();
            currentStage++;
        }

        IEnumerator ThirdStage(Action carRunCallback, Action Callback)
        {
            // Unlike the earlier stages, the car leaves at once, with no 1 s lead-in.
            carRunCallback?.Invoke();
            SoundManager.PlaySound(carSfx);
            transform.SetParent(wps[currentStage]);
            transform.DOLocalMove(Vector3.zero, timeTransition, false).SetEase(Ease.InOutCubic);

            wheel.ForEach(delegate (Transform a)
            {
                a.DOLocalRotate(new Vector3(0, 0, -degreeForWheel), timeTransition, RotateMode.LocalAxisAdd).SetEase(Ease.InOutCubic);
            });

            basePart.DOLocalMoveY(basePart.localPosition.y - carPulseAmplitude, (timeTransition / carPulseCount) / 2f).SetLoops(carPulseCount, LoopType.Yoyo).SetEase(Ease.Linear);
            yield return new WaitForSeconds(timeTransition);

            // On arrival, the in-car cats, the cargo and the car sprites fade out.
            korzInCar.Hide();
            candyInCar.Hide();
            kompotInCar.Hide();
            cargo.ForEach(delegate (Animations.SpriteGroup a)
                {
                    a.Hide();
                });
            carspriteGroup.Hide();

            staticCargo.ForEach(delegate (Animations.SpriteGroup a)
            {
                a.Hide();
            });
            mamaInCar.SetAlpha(0, 1);
            papaInCar.SetAlpha(0, 1);

            // Waiting 1 s lets the fades finish before the car jumps to the parking point.
            yield return new WaitForSeconds(1);
            picnicCharacters.ForEach(delegate (CharacterPicnicAnimaController a)
            {
                a.Show();
            });
            // The car stays parented to the last waypoint. Its world position is copied from
            // parkingPoint, but its local scale comes from parkingPoint's local scale.
            transform.position = parkingPoint.position;
            transform.localScale = parkingPoint.localScale;

            // staticCargo comes back at the parked position, and outCargo appears for the first
            // time.
            staticCargo.ForEach(delegate (Animations.SpriteGroup a)
            {
                a.Show();
            });

            outCargo.ForEach(delegate (Animations.SpriteGroup a)
             {
                 a.Show();
             });

            carspriteGroup.Show();
            Callback?.Invoke();
            currentStage++;
        }
    }
}
