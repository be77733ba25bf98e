/*
 * Builds the level from one randomly chosen block set, with a length that grows with the saved
 * level number up to 500 blocks. It then passes an inactive copy of the finished level, with the
 * player's start position, to GameManager.SaveLevel for reloads. Otherwise it follows
 * LevelGenerator: clear the old Level, stack blocks with the finish below and the start above,
 * scale the pillar, register the blocks with Optimization and recolour.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LevelGenerator2 : MonoBehaviour
{
    public int levelLength = 3;
    int blockHeight = 8;
    float rotationOffset = -60f;

    [Header("Block Prefabs")]
    public GameObject pillarPrefab;
    public GameObject finishPrefab;
    public GameObject startPrefab;

    public BlockType[] blockTypes;

    Transform player;
    LevelColors levelColors;

    public void GenerateLevel()
    {
        int lastLevel = PlayerPrefs.GetInt("Last Level", 1);

        if (lastLevel < 500)
        {
            // A downward parabola that peaks at 500: level 1 gives 500 - 9.98² ≈ 400 blocks and
            // level 450 gives 499, so the length starts near 400 and rises slowly.
            levelLength = (int)(-Mathf.Pow(((lastLevel - 500f) / 50f), 2) + 500);
        }
        else
        {
            levelLength = 500;
        }

        if (player == null)
            player = FindObjectOfType<BladeController>().transform;

        player.gameObject.SetActive(false);

        GameObject level = GameObject.Find("Level");

        if (level != null)
        {
            if (Application.isEditor)
            {
                DestroyImmediate(level);
            }
            else
            {
                Destroy(level);
            }
            level = null;
        }

        level = new GameObject("Level");

        GameObject finish = Instantiate(finishPrefab, Vector3.zero, Quaternion.identity);
        finish.transform.SetParent(level.transform);

        List<GameObject> allBlocks = new List<GameObject>();

        // One set is chosen per level, so every block in it comes from the same set.
        int blockTypeId = UnityEngine.Random.Range(0, blockTypes.Length);

        for (int i = 0; i < levelLength; i++)
        {
            int blockId = UnityEngine.Random.Range(0, blockTypes[blockTypeId].blocks.Length);
            GameObject block = Instantiate(blockTypes[blockTypeId].blocks[blockId], Vector3.up * i * blockHeight, Quaternion.Euler(Vector3.up * i * rotationOffset));
            block.transform.SetParent(level.transform);
            allBlocks.Add(block);
        }


        GameObject start = Instantiate(startPrefab, Vector3.up * levelLength * blockHeight, Quaternion.Euler(Vector3.up * levelLength * rotationOffset));
        start.transform.SetParent(level.transform);

        GameObject pillar = Instantiate(pillarPrefab, Vector3.zero, Quaternion.identity);
        pillar.transform.SetParent(level.transform);

        pillar.transform.localScale = new Vector3(1, levelLength + 1, 1);

        level.AddComponent<Optimization>().list = allBlocks;

        // The player sits 1.163 units above the start, and the same position is saved for reloads.
        player.position = start.transform.position + Vector3.up * 1.163f;
        player.gameObject.SetActive(true);

        if (levelColors == null)
        {
            levelColors = GetComponent<LevelColors>();
        }

        levelColors.Recolor();

        // The tag is set before cloning, so the saved copy carries it too; ReloadLevel finds the
        // live level by this tag.
        level.tag = "Level";
        GameManager.instance.SaveLevel(Instantiate(level), start.transform.position + Vector3.up * 1.163f);
    }

    /// <summary>
    /// Serializable so the prefab sets can be filled in the inspector.
    /// </summary>
    [Serializable]
    public class BlockType
    {
        public GameObject[] blocks;
    }
}
