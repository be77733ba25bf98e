/*
 * Builds a level from scratch. It removes any active object named Level and stacks randomly chosen
 * block prefabs upward, with a finish at the bottom and a start at the top. It scales a central
 * pillar to the stack's height and places the player just above the start. Every block gets the
 * same mesh, and the blocks are handed to an Optimization component before the level is
 * recoloured.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelGenerator : MonoBehaviour
{
    public Mesh[] meshes;
    [HideInInspector]
    public Mesh meshType;

    [HideInInspector]
    public int levelLength = 3;
    bool randomMesh = true;
    int blockHeight = 8;
    float rotationOffset = -60f;

    [Header("Block Prefabs")]
    public GameObject pillarPrefab;
    public GameObject finishPrefab;
    public GameObject startPrefab;

    public GameObject[] blocks;

    Transform player;
    LevelColors levelColors;
    

    public void GenerateLevel()
    {
        // Two blocks per level number, e.g. level 3 gives 6 blocks.
        levelLength = PlayerPrefs.GetInt("Last Level", 1) * 2;

        if(player == null)
            player = FindObjectOfType<BladeController>().transform;

        // A random mesh is picked by default; the null check falls back to the first mesh.
        if (randomMesh)
        {
            int typeId = Random.Range(0, meshes.Length);
            meshType = meshes[typeId];
        }

        if (meshType == null)
        {
            meshType = meshes[0];
        }

        // The player stays inactive while the level is rebuilt and is enabled again at the start,
        // which runs its OnEnable.
        player.gameObject.SetActive(false);

        GameObject level = GameObject.Find("Level");

        if(level != null)
        {
            // In the editor the old level is removed at once; in a build, Destroy defers removal
            // to the end of the frame.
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

        for (int i = 0; i < levelLength; i++)
        {
            int blockType = Random.Range(0, blocks.Length);
            // Block i sits at height i × 8 and is turned i × -60 degrees, e.g. block 3 sits at y
            // 24 turned -180.
            GameObject block = Instantiate(blocks[blockType], Vector3.up * i * blockHeight, Quaternion.Euler(Vector3.up * i * rotationOffset));
            block.transform.SetParent(level.transform);
            block.GetComponent<Block>().ChangeMesh(meshType);
            allBlocks.Add(block);


        }

        // The start goes one block height above the last block, e.g. at y 48 for 6 blocks.
        GameObject start = Instantiate(startPrefab, Vector3.up * levelLength * blockHeight, Quaternion.Euler(Vector3.up * levelLength * rotationOffset));
        start.transform.SetParent(level.transform);

        GameObject pillar = Instantiate(pillarPrefab, Vector3.zero, Quaternion.identity);
        pillar.transform.SetParent(level.transform);

        // The pillar's Y scale is the block count plus one, e.g. 7 for 6 blocks.
        pillar.transform.localScale = new Vector3(1, levelLength + 1, 1);

        // Optimization then turns blocks on and off by their distance to the player target.
        level.AddComponent<Optimization>().list = allBlocks;

        player.position = start.transform.position + Vector3.up * 2;
        player.gameObject.SetActive(true);

        if(levelColors == null)
        {
            levelColors = GetComponent<LevelColors>();
        }

        levelColors.Recolor();
    }
}
