/*
 * Maps each scene name to the action that builds it, which Program.Main looks up from the first
 * command-line argument. Every object is made through Inactive, so the components added to it
 * don't wake until it is switched on, after its fields are set. Level builds the cell level,
 * creating a HUD canvas, map, spawner, camera and LevelManager and wiring their references to each
 * other before activating them. The prefabs it makes are left inactive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes, built in code as Unity loads one: objects are made inactive, their components
/// added and inspector values set, then they are activated in order.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Keys are matched exactly and case-sensitively, since the dictionary uses the default string
    /// comparer; each lambda discards the builder's return value.
    /// </summary>
    public static readonly Dictionary<string, Action> All = new Dictionary<string, Action>
    {
        { "cells", () => Cells() },
        { "space", () => Space() },
        { "ocean", () => Ocean() },
        { "voxel", () => Voxel() },
        { "patrol", () => Patrol() },
    };

    static GameObject Inactive(string name)
    {
        GameObject g = new GameObject(name);
        // AddComponent on an inactive object defers Awake and OnEnable until SetActive(true), so
        // callers can set inspector fields first.
        g.SetActive(false);
        return g;
    }

    /// <summary>The cell level: a HUD canvas, the map, the spawner, the camera and the LevelManager.</summary>
    public static LevelManager Cells() => Level(null, 3, 100);

    /// <summary>The cell level's objects; the LevelManager spawns unitPrefab (the cell when null).</summary>
    static LevelManager Level(GameObject unitPrefab, int factions, float bound)
    {
        Font font = new Font { name = "Arial" };

        // Never activated; the Menu only holds it as a template.
        GameObject dropDownPrefab = Inactive("Dropdown");
        dropDownPrefab.AddComponent<Dropdown>();

        GameObject canvas = Inactive("Canvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasGroup>();
        canvas.AddComponent<AudioSource>();
        SongList songList = canvas.AddComponent<SongList>();
        songList.Songs = new[] { new AudioClip { name = "Cell Song" }, new AudioClip { name = "Ocean Song" } };
        DrawHUD drawHUD = canvas.AddComponent<DrawHUD>();
        drawHUD.font = font;
        Menu menu = canvas.AddComponent<Menu>();
        menu.font = font;
        menu.dropDownPrefab = dropDownPrefab;
        menu.songList = songList;
        drawHUD.menu = menu;

        GameObject map = Inactive("Map");
        MakeMap makeMap = map.AddComponent<MakeMap>();
        map.AddComponent<MeshFilter>();
        map.AddComponent<MeshRenderer>();
        // A quad's collider: flat, so the cells lie on the map's plane.
        map.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);

        // Left inactive like the dropdown and the nutrient; the spawner and the LevelManager both
        // hold it as a template.
        GameObject cellPrefab = Inactive("Cell");
        cellPrefab.AddComponent<MeshFilter>();
        cellPrefab.AddComponent<MeshRenderer>();
        cellPrefab.AddComponent<CircleCollider2D>();
        cellPrefab.AddComponent<Rigidbody2D>();
        cellPrefab.AddComponent<Cell>();

        GameObject spawnerObject = Inactive("Spawner");
        SpawnNewUnit spawner = spawnerObject.AddComponent<SpawnNewUnit>();
        spawner.cellPrefabs = new[] { cellPrefab };
        GameObject nutrientPrefab = Inactive("Nutrient");
        nutrientPrefab.AddComponent<MeshFilter>();
        nutrientPrefab.AddComponent<MeshRenderer>();
        spawner.nutrientPrefabs = new[] { nutrientPrefab };

        GameObject camera = Inactive("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -100);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraMovement>();

        GameObject level = Inactive("Level Manager");
        LevelManager levelManager = level.AddComponent<LevelManager>();
        // For Cells, unitPrefab is null, so both entries are the cell prefab.
        levelManager.unitPrefabs = new[] { cellPrefab, unitPrefab ?? cellPrefab };
        levelManager.makeMap = makeMap;
        levelManager.spawner = spawner;
        levelManager.drawHUD = drawHUD;
        levelManager.factions = factions;
        // Cells passes 100, so the x and y bounds are 100 while the z bound is fixed at 0.
        levelManager.boundx = bound;
        levelManager.boundy = bound;
        levelManager.boundz = 0;
        menu.levelManager = levelManager;

        // The LevelManager comes last, after every object it references is already active.
        foreach (GameObject g in new[] { canvas, map, spawnerObject, camera, level })
        {
            g.SetActive(true);
        }
        return levelManager;
    }
}
