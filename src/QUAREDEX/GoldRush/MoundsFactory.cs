using UnityEngine;

namespace QUAREDEX.GoldRush
{
    /// <summary>
    /// Places one mound view near the AR camera and binds it to the saved selected mound, reusing
    /// an existing child view when there is one.
    /// </summary>
    public class MoundsFactory : MonoBehaviour
    {
        /// <summary> Spawn and setup mound view </summary>
        public void Spawn()
        {
            // Load Prerequisites
            GameProgress progress = GameModel.Instance.Progress;
            LevelData level = GameModel.Instance.LevelsFactory.ActiveLevel;

            // Spawn New Mound
            MoundSearchingView view = FindOldView();
            // Only the first child view is ever reused, so repeated calls keep moving one view
            // instead of adding more.
            if(view == null)
                view = SpawnNewMoundView(level.Mound.Prototype);
            // The view is placed randomly before the mound exists, so a new Mound takes this
            // random position as its own.
            view = RandomizeLocation(view);
            view.gameObject.SetActive(true);

            // Create And Reference Mound View
            if (progress.SelectedMound == null || progress.SelectedMound.IsDugComplete)
                progress.SelectedMound = new Mound(level.Mound.PanCount, level.Mound.DugCount, view.transform.localPosition);

            // An unfinished saved mound keeps its stored position, which overrides the random one
            // set above.
            view.TargetMound = progress.SelectedMound;
            view.transform.localPosition = progress.SelectedMound.Position;
        }

        /// <summary> Spawn New Mound View Based On Level Data </summary>
        private MoundSearchingView SpawnNewMoundView(GameObject viewPrototype)
        {
            GameObject spawnedMound = Instantiate(viewPrototype);
            
            // Parenting keeps the view findable by FindOldView and removable by ClearMoundViews.
            spawnedMound.transform.SetParent(transform);
            
            return spawnedMound.GetComponent<MoundSearchingView>();
        }

        /// <summary> Find already spawned mound view </summary>
        private MoundSearchingView FindOldView()
        {
            return GetComponentInChildren<MoundSearchingView>();
        }

        /// <summary> Random positon based on level data </summary>
        public MoundSearchingView RandomizeLocation(MoundSearchingView view)
        {
            // Calculate Player Position
            Vector3 playerPos = SingletonMonoBehaviour<AR_CameraController>.Instance.transform.position;
            
            // Randomize The Position
            Vector3 spawnPos = playerPos + GetRandomPosition();

            // Apply Random Place
            view.transform.localPosition = spawnPos;

            // Set Rotation To Default Value
            view.transform.localRotation = Quaternion.identity;
            // The camera's world position is written as a local position, so this matches world
            // space only while this object sits at the origin with no rotation or scale.
            return view;
        }

        /// <summary> Destroy mound's view </summary>
        public void ClearMoundViews()
        {
            // Destroy is deferred to the end of the frame, so FindOldView can still return these
            // views if Spawn runs in the same frame.
            foreach (Transform viewTransform in this.transform)
                Destroy(viewTransform.gameObject);
        }

        /// <returns> Random position based on level data </returns>
        private Vector3 GetRandomPosition()
        {
            LevelData.MoundData moundData = GameModel.Instance.LevelsFactory.ActiveLevel.Mound;

            #region Calculate Random Position

            float randX = 0;
            randX += UnityEngine.Random.Range(-moundData.SpawnMaxDistance, moundData.SpawnMaxDistance); // Uniform Distribution
            randX += randX > 0 ? moundData.SpawnPlayerOffset : -moundData.SpawnPlayerOffset; // Offset - 1|1

            float randZ = 0;
            randZ += UnityEngine.Random.Range(-moundData.SpawnMaxDistance, moundData.SpawnMaxDistance); // Uniform Distribution
            // Pushing away from zero by sign keeps the mound at least the offset away from the
            // player on this axis.
            randZ += randZ > 0 ? moundData.SpawnPlayerOffset : -moundData.SpawnPlayerOffset; // Offset - 1|1

            float randY = 0;
            // Height is uniform within SpawnHeight plus or minus the threshold, e.g. 0 and 0.2
            // give a value in [-0.2, 0.2].
            randY += UnityEngine.Random.Range(moundData.SpawnHeight - moundData.SpawnHeightThrethold, moundData.SpawnHeight + moundData.SpawnHeightThrethold); // Height Variation Uniform Distribution

            return new Vector3(randX, randY, randZ);

            #endregion
        }
    }
}
