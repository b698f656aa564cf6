/*
 * Streams obstacle rings along the z axis ahead of the GameLogic object's transform and destroys
 * them once they fall behind it. Start and Update call CreateRandomElement while the newest ring
 * is closer than frontDistanceToAdd to that transform. Each call advances lastPositionZ by
 * intervalZ and, by level, builds an 8-slot or 4-slot ring of blocks, sometimes with one ball, a
 * spin or a speed-up pickup. After the level's obstacle count it places one end block. The
 * builders share mAllAngles, mAllLongAngles and mBlockColorStyle, which each ring overwrites
 * before use, and every spawned object is parented to this transform so the clearing pass can find
 * it.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class CreateBlockandBall : MonoBehaviour
{
    /// <summary>
    /// Prefabs for each ring piece; the block prefabs must contain block/CountText with a
    /// TextMeshPro and a block child with a MeshRenderer, or the Find and GetComponent calls in the
    /// builders fail.
    /// </summary>
    public GameObject BlockPrefabs;
    public GameObject BallPrefabs;
    public GameObject SpeedupPrefabs;
    public GameObject EndBlockPrefabs;

    public GameObject BlockLongPrefabs;
    public GameObject BlockBoxPrefabs;
    public GameObject BlockCrossPrefabs;

    /// <summary>
    /// Random colour picks use indices 0 to Length-2 only, and placeholder blocks pass the literal
    /// style 4, so the array needs at least five entries.
    /// </summary>
    public Material[] materials;

    private Transform snakeTransform;
    /// <summary>
    /// Z of the most recently spawned ring. It starts at 0, so the first ring lands at intervalZ,
    /// and it stops advancing once the end block is placed.
    /// </summary>
    private float lastPositionZ = 0f;

    // 环形方块里的个数
    private const int ELEMENT_COUNT = 8;

    private const int ELEMENT_LONG_COUNT = 4;

    /// <summary>
    /// Slot angles of the ring being built. CreateElement and CreateBlockCrossElement rewrite the
    /// 8-slot array, and the 4-slot builders rewrite the other, before any slot reads it.
    /// </summary>
    private float[] mAllAngles;
    private float[] mAllLongAngles;

    /// <summary>
    /// Colour index of the next block to spawn. Each colouring pass reseeds it before its first
    /// block.
    /// </summary>
    private int mBlockColorStyle = 0;

    // 生成的障碍的个数
    private int obstacleCounts = 0;

    /// <summary>
    /// Set by CreateElementByLevel for every ring from the level band, then read by the builder it
    /// calls to decide on spin and speed-up pickups.
    /// </summary>
    private bool hasRotate;
    private bool hasSpeedUp;

    // 最后一个圈离蛇头多远时候创建下一个外圈
    [Header("最后一个圈离蛇头多远时候创建下一个外圈")] public float frontDistanceToAdd = 36f;

    // 距离蛇头多远时候清除外圈
    [Header("距离蛇头多远时候清除外圈")] public float backDistanceToClear = -18f;

    // 每个障碍相隔多远
    [Header("每个障碍相隔多远")] public float intervalZ = 48f;

    /// <summary>
    /// A ball sits half a slot past the angle of its free slot: 22.5 is half of the 45-degree gap in
    /// an 8-slot ring, and 45 is half of the 90-degree gap in a 4-slot ring.
    /// </summary>
    private float mBallAngleOffset = 22.5f;
    private float mLongBallAngleOffset = 45f;

    /// <summary>
    /// Lower bounds on blocks per ring. Levels 3 and up assign them, while levels below 3 leave
    /// whatever was last set, initially 2 and 4.
    /// </summary>
    private int minLongCount = 2;
    private int minBlockCount = 4;

    // Start is called before the first frame update
    void Start()
    {
        // GameLogic must exist and carry a GameLogic component, or this line throws. Its transform
        // is the reference point for every spawn and clear distance.
        snakeTransform = GameObject.Find("GameLogic").GetComponent<GameLogic>().transform;
        mAllAngles = new float[ELEMENT_COUNT];
        mAllLongAngles = new float[ELEMENT_LONG_COUNT];
        // Stores the ring spacing on the shared TheGame instance.
        TheGame.Instance.ObstacleDistance = intervalZ;
        // Pre-fills rings until the newest is at least frontDistanceToAdd ahead. With the
        // reference at z 0 and the defaults, the first call puts a ring at 48, which already meets
        // 36, so one ring is built.
        while (lastPositionZ - snakeTransform.position.z < frontDistanceToAdd)
        {
            CreateRandomElement();
        }
    }


    // Update is called once per frame
    void Update()
    {
        // Spawning and clearing run only in the Playing state.
        if (TheGame.Instance.CurrentState == GameState.Playing)
        {
            GameObject child = null;
            // Destroy is deferred to the end of the frame, so childCount and the child indices
            // stay valid while this loop marks objects for removal.
            for (int i = 0, count = transform.childCount; i < count; ++i)
            {
                child = transform.GetChild(i).gameObject;
                // With backDistanceToClear at -18, a child is removed once it is more than 18
                // units behind the reference.
                if (child.transform.position.z - snakeTransform.position.z < backDistanceToClear)
                {
                    Destroy(child);
                }
            }

            // At most one ring is added per frame, so a large gap closes over several frames.
            if (lastPositionZ - snakeTransform.position.z < frontDistanceToAdd)
            {
                CreateRandomElement();
            }
        }
    }

    /// <summary>
    /// Spawns rings until obstacleCounts reaches TheGame's target, then spawns the end block once.
    /// The extra increment pushes the counter past the target, so both branches fail afterwards and
    /// nothing more is made. With a target of 10 and intervalZ 48, rings sit at 48 through 480 and
    /// the end block at 528.
    /// </summary>
    private void CreateRandomElement()
    {
        if (obstacleCounts < TheGame.Instance.ObstacleCounts)
        {
            lastPositionZ += intervalZ;
            obstacleCounts++;
            CreateElementByLevel();
        }
        else if (obstacleCounts == TheGame.Instance.ObstacleCounts)
        {
            lastPositionZ += intervalZ;
            CreateEndBlock(lastPositionZ);
            obstacleCounts++;
        }
    }

    /// <summary>
    /// Picks a ring type by level band with a uniform roll. The spin and speed-up flags and the
    /// minimum counts are set first because the builders read them. Out of ten rolls, levels 3 to 5
    /// give one full long ring, three 8-slot block-and-ball rings, five long block-and-ball rings
    /// and one ball among placeholders. Levels 6 to 14 trade one long block-and-ball for a box
    /// ring. From 15 on, cross and full 8-slot rings are added as well.
    /// </summary>
    void CreateElementByLevel()
    {
        ElementType eleType = ElementType.BlockLongandBall;
        int level = TheGame.Instance.CurrentLevel;
        // Levels below 3, out of five rolls: one full long ring, three long rings with a ball and
        // one ball among placeholders, with no spin or speed-up.
        if (level < 3)
        {
            hasRotate = false;
            hasSpeedUp = false;
            int random = Random.Range(0, 5);
            switch (random)
            {
                case 0:
                    eleType = ElementType.FullBlockLong;
                    CreateLongElement(eleType);
                    break;
                case 1:
                case 2:
                case 3:
                    eleType = ElementType.BlockLongandBall;
                    CreateLongElement(eleType);
                    break;
                case 4:
                    eleType = ElementType.NoBlockLongBall;
                    CreateLongElement(eleType);
                    break;
            }
        }
        else if (level >= 3 && level < 6)
        {
            hasRotate = false;
            hasSpeedUp = true;
            minLongCount = 3;
            minBlockCount = 4;
            int random = Random.Range(0, 10);
            switch (random)
            {
                case 0:
                    eleType = ElementType.FullBlockLong;
                    CreateLongElement(eleType);
                    break;
                case 5:
                    eleType = ElementType.BlockandBall;
                    CreateElement(eleType);
                    break;
                case 1:
                case 3:
                    eleType = ElementType.BlockandBall;
                    CreateElement(eleType);
                    break;
                case 2:
                case 6:
                case 7:
                case 9:
                    eleType = ElementType.BlockLongandBall;
                    CreateLongElement(eleType);
                    break;
                case 4:
                    eleType = ElementType.BlockLongandBall;
                    CreateLongElement(eleType);
                    break;
                case 8:
                    eleType = ElementType.NoBlockLongBall;
                    CreateLongElement(eleType);
                    break;
            }
        }
        else if (level >= 6 && level < 15)
        {
            hasRotate = true;
            hasSpeedUp = true;
            minLongCount = 3;
            minBlockCount = 5;
            int random = Random.Range(0, 10);
            switch (random)
            {
                case 0:
                    eleType = ElementType.FullBlockLong;
                    CreateLongElement(eleType);
                    break;
                case 5:
                    eleType = ElementType.BlockandBall;
                    CreateElement(eleType);
                    break;
                case 1:
                case 3:
                    eleType = ElementType.BlockandBall;
                    CreateElement(eleType);
                    break;
                case 2:
                case 6:
                case 7:
                case 9:
                    eleType = ElementType.BlockLongandBall;
                    CreateLongElement(eleType);
                    break;
                case 4:
                    eleType = ElementType.BlockBox;
                    CreateBlockBoxElement();
                    break;
                case 8:
                    eleType = ElementType.NoBlockLongBall;
                    CreateLongElement(eleType);
                    break;
            }
        }
        else if (level >= 15)
        {
            hasRotate = true;
            hasSpeedUp = true;
            minLongCount = 3;
            minBlockCount = 5;
            int random = Random.Range(0, 10);
            switch (random)
            {
                case 0:
                    eleType = ElementType.FullBlockLong;
                    CreateLongElement(eleType);
                    break;
                case 1:
                case 3:
                    eleType = ElementType.BlockandBall;
                    CreateElement(eleType);
                    break;
                case 2:
                case 7:
                case 9:
                    eleType = ElementType.BlockLongandBall;
                    CreateLongElement(eleType);
                    break;
                case 4:
                    eleType = ElementType.BlockBox;
                    CreateBlockBoxElement();
                    break;
                case 5:
                    eleType = ElementType.BlockCross;
                    CreateBlockCrossElement();
                    break;
                case 6:
                    eleType = ElementType.FullBlock;
                    CreateElement(eleType);
                    break;
                case 8:
                    eleType = ElementType.NoBlockLongBall;
                    CreateLongElement(eleType);
                    break;
            }
        }
    }

    /// <summary>
    /// Builds an 8-slot ring at lastPositionZ for FullBlock, BlockandBall or NoBlockBall. The
    /// elements array records filled slots so later steps can pick empty ones, and any type may
    /// then get a speed-up.
    /// </summary>
    private void CreateElement(ElementType elementType)
    {
        GameObject[] elements = new GameObject[ELEMENT_COUNT];
        // Uses the integer overload, so the ring is turned by a whole number of degrees from 0 to
        // 359, and slot i sits at that offset plus i*45.
        float randomOffsetAngle = Random.Range(0, 360);
        for (int i = 0; i < ELEMENT_COUNT; i++)
        {
            mAllAngles[i] = randomOffsetAngle + i * (360f / ELEMENT_COUNT);
        }

        for (int j = 0; j < ELEMENT_COUNT; j++)
        {
            elements[j] = null;
        }

        if (elementType == ElementType.FullBlock)
        {
            // allValues is the pool of colours not yet used in this pass, drawn from indices 0 to
            // Length-2.
            mBlockColorStyle = Random.Range(0, materials.Length - 1);
            List<int> allValues = new List<int>();
            for (int j = 0; j < materials.Length - 1; j++)
            {
                allValues.Add(j);
            }

            int single = 0;
            switch (single)
            {
                case 0:
                    // Adjacent slots share one colour, and each pair draws a colour unused by
                    // earlier pairs, so with four colours the four pairs get four distinct
                    // colours.
                    for (int i = 0; i < ELEMENT_COUNT; i += 2)
                    {
                        elements[i] = CreateBlock(mBlockColorStyle, lastPositionZ, mAllAngles[i]);
                        elements[i + 1] = CreateBlock(mBlockColorStyle, lastPositionZ, mAllAngles[i + 1]);
                        // Removing the current colour and then drawing from what is left keeps
                        // each new colour different from earlier ones until the pool empties.
                        // After that, the last colour is reused.
                        allValues.Remove(mBlockColorStyle);
                        if (allValues.Count > 0)
                        {
                            int after = Random.Range(0, allValues.Count);
                            mBlockColorStyle = allValues[after];
                        }
                    }

                    break;
                case 1:
                    // Every slot draws its own colour, and the pool is refilled once it is
                    // exhausted. With four colours, slots 0-3 and slots 4-7 each use all four.
                    for (int i = 0; i < ELEMENT_COUNT; i++)
                    {
                        elements[i] = CreateBlock(mBlockColorStyle, lastPositionZ, mAllAngles[i]);
                        allValues.Remove(mBlockColorStyle);
                        if (allValues.Count == 0)
                        {
                            for (int j = 0; j < materials.Length - 1; j++)
                            {
                                allValues.Add(j);
                            }
                        }

                        int after = Random.Range(0, allValues.Count);
                        mBlockColorStyle = allValues[after];
                    }

                    break;
                case 2:
                    // Even slots and odd slots are coloured in two separate passes, each with a
                    // fresh pool, so each half has distinct colours up to the pool size.
                    for (int i = 0; i < ELEMENT_COUNT; i += 2)
                    {
                        elements[i] = CreateBlock(mBlockColorStyle, lastPositionZ, mAllAngles[i]);
                        allValues.Remove(mBlockColorStyle);
                        if (allValues.Count > 0)
                        {
                            int after = Random.Range(0, allValues.Count);
                            mBlockColorStyle = allValues[after];
                        }
                    }

                    allValues.Clear();
                    for (int j = 0; j < materials.Length - 1; j++)
                    {
                        allValues.Add(j);
                    }

                    mBlockColorStyle = Random.Range(0, materials.Length - 1);
                    for (int i = 1; i < ELEMENT_COUNT; i += 2)
                    {
                        elements[i] = CreateBlock(mBlockColorStyle, lastPositionZ, mAllAngles[i]);
                        allValues.Remove(mBlockColorStyle);
                        if (allValues.Count > 0)
                        {
                            int after = Random.Range(0, allValues.Count);
                            mBlockColorStyle = allValues[after];
                        }
                    }

                    break;
            }
        }
        else if (elementType == ElementType.BlockandBall)
        {
            mBlockColorStyle = Random.Range(0, materials.Length - 1);
            List<int> allValues = new List<int>();
            for (int j = 0; j < materials.Length - 1; j++)
            {
                allValues.Add(j);
            }

            // With minBlockCount 4 this gives 4 or 5 blocks. With 5 it always gives 5, since
            // Random.Range(0, 1) returns 0. At least three slots stay empty for CreateBalls.
            int normalCount = minBlockCount + Random.Range(0, (ELEMENT_COUNT - minBlockCount - 2));
            for (int i = 0; i < normalCount; ++i)
            {
                // Tries a random slot first and, if it is taken, draws from the empty slots
                // instead. Empty slots always exist here because normalCount is below
                // ELEMENT_COUNT.
                int index = Random.Range(0, ELEMENT_COUNT);
                if (elements[index] != null)
                {
                    List<int> useableIndex = new List<int>();
                    for (int j = 0; j < ELEMENT_COUNT; ++j)
                    {
                        if (elements[j] == null)
                        {
                            useableIndex.Add(j);
                        }
                    }

                    int tem = Random.Range(0, useableIndex.Count);
                    index = useableIndex[tem];
                }

                elements[index] = CreateBlock(mBlockColorStyle, lastPositionZ, mAllAngles[index]);
                allValues.Remove(mBlockColorStyle);
                if (allValues.Count > 0)
                {
                    int after = Random.Range(0, allValues.Count);
                    mBlockColorStyle = allValues[after];
                }
            }

            // Balls go only into slots left empty, offset half a slot, and the ring may end up
            // with no ball.
            CreateBalls(elements, mAllAngles, mBallAngleOffset);
        }
        else if (elementType == ElementType.NoBlockBall)
        {
            // elements was just cleared, so this check always passes and the ball always spawns.
            int randomStart = Random.Range(0, ELEMENT_COUNT);
            if (elements[randomStart] == null)
            {
                elements[randomStart] = CreateBall(lastPositionZ, mAllAngles[randomStart] + mBallAngleOffset);
            }

            for (int i = 0; i < (ELEMENT_COUNT - 1); i++)
            {
                randomStart += 1;
                // Walks the 7 slots after the ball, wrapping round the ring, and fills them with
                // placeholder style 4.
                randomStart %= ELEMENT_COUNT;
                elements[randomStart] = CreateBlock(4, lastPositionZ, mAllAngles[randomStart]);
            }
        }

        // One in six 8-slot rings gets a speed-up pickup at a random slot angle, placed halfway to
        // the next ring by CreateSpeedUp.
        if (hasSpeedUp)
        {
            if (Random.Range(0, 6) == 3)
            {
                int tem = Random.Range(0, ELEMENT_COUNT);
                CreateSpeedUp(lastPositionZ, mAllAngles[tem]);
            }
        }
    }

    // mBlockStyle < 4的时候是颜色 为4的时候是一个占位方块
    GameObject CreateBlock(int mBlockStyle, float posZ, float rotationZ)
    {
        // Spawns one block rotated about z to its slot angle and parents it here so Update can
        // clear it. The style number is written into the count text, which is then hidden, and the
        // chosen material fills both entries of the renderer's material array.
        GameObject element = Instantiate(BlockPrefabs, new Vector3(0, 0, posZ), Quaternion.identity);
        element.transform.eulerAngles = new Vector3(0f, 0f, rotationZ);
        element.transform.SetParent(transform);
        Transform mCountText = element.transform.Find("block/CountText");
        TextMeshPro txt = mCountText.GetComponent<TextMeshPro>();
        txt.text = mBlockStyle + string.Empty;
        txt.gameObject.SetActive(false);
        Transform block = element.transform.Find("block");
        MeshRenderer meshRenderer = block.GetComponent<MeshRenderer>();
        Material mat = materials[mBlockStyle];
        meshRenderer.materials = new Material[] {mat, mat};
        return element;
    }

    GameObject CreateBall(float posZ, float rotationZ)
    {
        // Balls carry no colour, so their rotation alone places them at their slot.
        GameObject element = Instantiate(BallPrefabs, new Vector3(0, 0, posZ), Quaternion.identity);
        element.transform.eulerAngles = new Vector3(0f, 0f, rotationZ);
        element.transform.SetParent(transform);
        return element;
    }

    void CreateBalls(GameObject[] elements, float[] angles, float angleoffset)
    {
        // Walks slots from 0 upward, giving each empty slot a one-in-three chance. The first hit
        // places the only ball and stops, so lower slots are favoured. No ball appears with
        // probability (2/3) to the power of the empty count, about 0.30 for three empty slots.
        for (int i = 0; i < elements.Length; i++)
        {
            if (elements[i] == null && Random.Range(0, 3) == 1)
            {
                // The ball is stored in elements, so a ring spin started afterwards turns it with
                // the blocks.
                elements[i] = CreateBall(lastPositionZ, angles[i] + angleoffset);
                break;
            }
        }
    }

    /// <summary>
    /// Follows the same flow as CreateElement for 4-slot rings of long blocks 90 degrees apart,
    /// with a possible spin before the speed-up roll.
    /// </summary>
    void CreateLongElement(ElementType elementType)
    {
        GameObject[] elements = new GameObject[ELEMENT_LONG_COUNT];
        float randomOffsetAngle = Random.Range(0, 360);
        for (int i = 0; i < ELEMENT_LONG_COUNT; i++)
        {
            mAllLongAngles[i] = randomOffsetAngle + i * (360f / ELEMENT_LONG_COUNT);
        }

        for (int j = 0; j < ELEMENT_LONG_COUNT; j++)
        {
            elements[j] = null;
        }

        if (elementType == ElementType.FullBlockLong)
        {
            mBlockColorStyle = Random.Range(0, materials.Length - 1);
            List<int> allValues = new List<int>();
            for (int j = 0; j < materials.Length - 1; j++)
            {
                allValues.Add(j);
            }

            for (int i = 0; i < ELEMENT_LONG_COUNT; i++)
            {
                elements[i] = CreateLongBlock(mBlockColorStyle, lastPositionZ, mAllLongAngles[i]);
                allValues.Remove(mBlockColorStyle);
                if (allValues.Count > 0)
                {
                    int after = Random.Range(0, allValues.Count);
                    mBlockColorStyle = allValues[after];
                }
            }
        }
        else if (elementType == ElementType.BlockLongandBall)
        {
            mBlockColorStyle = Random.Range(0, materials.Length - 1);
            List<int> allValues = new List<int>();
            for (int j = 0; j < materials.Length - 1; j++)
            {
                allValues.Add(j);
            }

            // With minLongCount 2 this gives 2 or 3 blocks. With 3 it always gives 3, which leaves
            // at least one empty slot for a ball.
            int normalCount = minLongCount + Random.Range(0, (ELEMENT_LONG_COUNT - minLongCount));
            for (int i = 0; i < normalCount; ++i)
            {
                int index = Random.Range(0, ELEMENT_LONG_COUNT);
                if (elements[index] != null)
                {
                    List<int> useableIndex = new List<int>();
                    for (int j = 0; j < ELEMENT_LONG_COUNT; ++j)
                    {
                        if (elements[j] == null)
                        {
                            useableIndex.Add(j);
                        }
                    }

                    int tem = Random.Range(0, useableIndex.Count);
                    index = useableIndex[tem];
                }

                elements[index] = CreateLongBlock(mBlockColorStyle, lastPositionZ, mAllLongAngles[index]);
                allValues.Remove(mBlockColorStyle);
                if (allValues.Count > 0)
                {
                    int after = Random.Range(0, allValues.Count);
                    mBlockColorStyle = allValues[after];
                }
            }

            CreateBalls(elements, mAllLongAngles, mLongBallAngleOffset);
        }
        else if (elementType == ElementType.NoBlockLongBall)
        {
            int random = Random.Range(0, ELEMENT_LONG_COUNT);
            // The slot is always empty at this point, so the ball spawns there and the other three
            // slots get placeholder blocks.
            if (elements[random] == null)
            {
                elements[random] = CreateBall(lastPositionZ, mAllLongAngles[random] + mLongBallAngleOffset);
            }

            for (int i = 0; i < ELEMENT_LONG_COUNT - 1; i++)
            {
                random += 1;
                random %= ELEMENT_LONG_COUNT;
                elements[random] = CreateLongBlock(4, lastPositionZ, mAllLongAngles[random]);
            }
        }

        // When the level allows, one in three long rings spins. Direction is -1 or +1 and duration
        // 5 or 6 seconds, shared by every object so the ring turns as one.
        if (hasRotate && Random.Range(0, 3) == 1)
        {
            int direction = 2 * Random.Range(0, 2) - 1;
            float duration = 5 + Random.Range(0, 2);
            for (int i = 0; i < elements.Length; i++)
            {
                if (elements[i] != null)
                {
                    // SetLoops(-1) repeats forever; the link kills the tween when the block is
                    // destroyed.
                    var seq = DOTween.Sequence().SetLoops(-1).SetLink(elements[i]);
                    // LocalAxisAdd adds one full turn about z to the current rotation on each
                    // loop, and the linear ease keeps the speed steady across the loop seam.
                    seq.Append(elements[i].transform
                        .DOLocalRotate(new Vector3(0, 0, direction * 360), duration, RotateMode.LocalAxisAdd)
                        .SetEase(Ease.Linear));
                }
            }
        }

        if (hasSpeedUp)
        {
            // One in nine 4-slot rings gets a speed-up.
            if (Random.Range(0, 9) == 5)
            {
                int tem = Random.Range(0, ELEMENT_LONG_COUNT);
                CreateSpeedUp(lastPositionZ, mAllLongAngles[tem]);
            }
        }
    }


    // mBlockStyle < 4的时候是颜色 为4的时候是一个占位方块
    GameObject CreateLongBlock(int mBlockStyle, float posZ, float rotationZ)
    {
        // Builds like CreateBlock but from the long prefab. For colour styles only, it shows the
        // midpoint child with one chance in four; placeholder blocks leave midpoint as the prefab
        // has it.
        GameObject element = Instantiate(BlockLongPrefabs, new Vector3(0, 0, posZ), Quaternion.identity);
        element.transform.eulerAngles = new Vector3(0f, 0f, rotationZ);
        element.transform.SetParent(transform);
        Transform mCountText = element.transform.Find("block/CountText");
        TextMeshPro txt = mCountText.GetComponent<TextMeshPro>();
        txt.text = mBlockStyle + string.Empty;
        txt.gameObject.SetActive(false);
        Transform block = element.transform.Find("block");
        MeshRenderer meshRenderer = block.GetComponent<MeshRenderer>();
        Material mat = materials[mBlockStyle];
        meshRenderer.materials = new Material[] {mat, mat};
        Transform mid = element.transform.Find("midpoint");
        if (mid)
        {
            if (mBlockStyle < materials.Length - 1)
            {
                if (Random.Range(0, 4) == 2)
                {
                    mid.gameObject.SetActive(true);
                }
                else
                {
                    mid.gameObject.SetActive(false);
                }
            }
        }

        return element;
    }


    GameObject CreateSpeedUp(float posZ, float rotationZ)
    {
        // Placed intervalZ/2 past posZ, which is 24 units beyond the ring with the default 48,
        // halfway to the next ring.
        GameObject element = Instantiate(SpeedupPrefabs, new Vector3(0, 0, posZ + intervalZ / 2),
            Quaternion.identity);
        element.transform.eulerAngles = new Vector3(0f, 0f, rotationZ);
        element.transform.SetParent(transform);
        return element;
    }

    GameObject CreateEndBlock(float posZ)
    {
        // The end block uses the same spacing as rings but has zero rotation and no slot angle.
        GameObject element = Instantiate(EndBlockPrefabs, new Vector3(0, 0, posZ), Quaternion.identity);
        element.transform.eulerAngles = new Vector3(0f, 0f, 0f);
        element.transform.SetParent(transform);
        return element;
    }

    /// <summary>
    /// Fills all four slots with box blocks, each a different colour while the pool lasts, so this
    /// ring has no gap and no ball. It then may spin, one chance in two, and add a speed-up, one
    /// chance in nine.
    /// </summary>
    void CreateBlockBoxElement()
    {
        GameObject[] elements = new GameObject[ELEMENT_LONG_COUNT];
        float randomOffsetAngle = Random.Range(0, 360);
        for (int i = 0; i < ELEMENT_LONG_COUNT; i++)
        {
            mAllLongAngles[i] = randomOffsetAngle + i * (360f / ELEMENT_LONG_COUNT);
        }

        for (int j = 0; j < ELEMENT_LONG_COUNT; j++)
        {
            elements[j] = null;
        }

        mBlockColorStyle = Random.Range(0, materials.Length - 1);
        List<int> allValues = new List<int>();
        for (int j = 0; j < materials.Length - 1; j++)
        {
            allValues.Add(j);
        }

        for (int i = 0; i < ELEMENT_LONG_COUNT; i++)
        {
            elements[i] = CreateBlockBox(mBlockColorStyle, lastPositionZ, mAllLongAngles[i]);
            allValues.Remove(mBlockColorStyle);
            if (allValues.Count > 0)
            {
                int after = Random.Range(0, allValues.Count);
                mBlockColorStyle = allValues[after];
            }
        }

        if (hasRotate && Random.Range(0, 2) == 1)
        {
            int direction = 2 * Random.Range(0, 2) - 1;
            float duration = 5 + Random.Range(0, 2);
            for (int i = 0; i < elements.Length; i++)
            {
                if (elements[i] != null)
                {
                    var seq = DOTween.Sequence().SetLoops(-1).SetLink(elements[i]);
                    seq.Append(elements[i].transform
                        .DOLocalRotate(new Vector3(0, 0, direction * 360), duration, RotateMode.LocalAxisAdd)
                        .SetEase(Ease.Linear));
                }
            }
        }

        if (hasSpeedUp)
        {
            if (Random.Range(0, 9) == 5)
            {
                int tem = Random.Range(0, ELEMENT_LONG_COUNT);
                CreateSpeedUp(lastPositionZ, mAllLongAngles[tem]);
            }
        }
    }

    /// <summary>
    /// Unlike the long block, the renderer gets a single material through .material. The midpoint
    /// gets the same one-in-four roll for colour styles.
    /// </summary>
    GameObject CreateBlockBox(int mBlockStyle, float posZ, float rotationZ)
    {
        GameObject element = Instantiate(BlockBoxPrefabs, new Vector3(0, 0, posZ), Quaternion.identity);
        element.transform.eulerAngles = new Vector3(0f, 0f, rotationZ);
        element.transform.SetParent(transform);
        Transform mCountText = element.transform.Find("block/CountText");
        TextMeshPro txt = mCountText.GetComponent<TextMeshPro>();
        txt.text = mBlockStyle + string.Empty;
        txt.gameObject.SetActive(false);
        Transform block = element.transform.Find("block");
        MeshRenderer meshRenderer = block.GetComponent<MeshRenderer>();
        Material mat = materials[mBlockStyle];
        meshRenderer.material = mat;
        Transform mid = element.transform.Find("midpoint");
        if (mid)
        {
            if (mBlockStyle < materials.Length - 1)
            {
                if (Random.Range(0, 4) == 2)
                {
                    mid.gameObject.SetActive(true);
                }
                else
                {
                    mid.gameObject.SetActive(false);
                }
            }
        }

        return element;
    }

    /// <summary>
    /// Fills all eight slots with cross blocks, colouring even and odd slots in separate passes
    /// with fresh pools, so with four colours each half uses all four. No ball is placed; spin is
    /// one in two and a speed-up one in six.
    /// </summary>
    void CreateBlockCrossElement()
    {
        GameObject[] elements = new GameObject[ELEMENT_COUNT];
        float randomOffsetAngle = Random.Range(0, 360);
        for (int i = 0; i < ELEMENT_COUNT; i++)
        {
            mAllAngles[i] = randomOffsetAngle + i * (360f / ELEMENT_COUNT);
        }

        for (int j = 0; j < ELEMENT_COUNT; j++)
        {
            elements[j] = null;
        }

        mBlockColorStyle = Random.Range(0, materials.Length - 1);
        List<int> allValues = new List<int>();
        for (int j = 0; j < materials.Length - 1; j++)
        {
            allValues.Add(j);
        }

        for (int i = 0; i < ELEMENT_COUNT; i += 2)
        {
            elements[i] = CreateBlockCross(mBlockColorStyle, lastPositionZ, mAllAngles[i]);
            allValues.Remove(mBlockColorStyle);
            if (allValues.Count > 0)
            {
                int after = Random.Range(0, allValues.Count);
                mBlockColorStyle = allValues[after];
            }
        }

        allValues.Clear();
        for (int j = 0; j < materials.Length - 1; j++)
        {
            allValues.Add(j);
        }

        mBlockColorStyle = Random.Range(0, materials.Length - 1);
        for (int i = 1; i < ELEMENT_COUNT; i += 2)
        {
            elements[i] = CreateBlockCross(mBlockColorStyle, lastPositionZ, mAllAngles[i]);
            allValues.Remove(mBlockColorStyle);
            if (allValues.Count > 0)
            {
                int after = Random.Range(0, allValues.Count);
                mBlockColorStyle = allValues[after];
            }
        }

        if (hasRotate && Random.Range(0, 2) == 1)
        {
            int direction = 2 * Random.Range(0, 2) - 1;
            float duration = 5 + Random.Range(0, 2);
            for (int i = 0; i < elements.Length; i++)
            {
                if (elements[i] != null)
                {
                    var seq = DOTween.Sequence().SetLoops(-1).SetLink(elements[i]);
                    seq.Append(elements[i].transform
                        .DOLocalRotate(new Vector3(0, 0, direction * 360), duration, RotateMode.LocalAxisAdd)
                        .SetEase(Ease.Linear));
                }
            }
        }

        if (hasSpeedUp)
        {
            if (Random.Range(0, 6) == 3)
            {
                int tem = Random.Range(0, ELEMENT_COUNT);
                CreateSpeedUp(lastPositionZ, mAllAngles[tem]);
            }
        }
    }


    /// <summary>
    /// Spawns a cross block like CreateBlock, but with one material on the renderer and no midpoint
    /// handling.
    /// </summary>
    GameObject CreateBlockCross(int mBlockStyle, float posZ, float rotationZ)
    {
        GameObject element = Instantiate(BlockCrossPrefabs, new Vector3(0, 0, posZ), Quaternion.identity);
        element.transform.eulerAngles = new Vector3(0f, 0f, rotationZ);
        element.transform.SetParent(transform);
        Transform mCountText = element.transform.Find("block/CountText");
        TextMeshPro txt = mCountText.GetComponent<TextMeshPro>();
        txt.text = mBlockStyle + string.Empty;
        txt.gameObject.SetActive(false);
        Transform block = element.transform.Find("block");
        MeshRenderer meshRenderer = block.GetComponent<MeshRenderer>();
        Material mat = materials[mBlockStyle];
        meshRenderer.material = mat;
        return element;
    }
}
