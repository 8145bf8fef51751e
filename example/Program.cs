// Starts the game's code the way Unity would: builds the demo scene, runs its frames and drives a few jobs.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        DemoScene scene = DemoScene.Build();
        Host.RunFrames(2);

        // The player presses on the field, aims at a block and lets go: the turret's volley breaks the block,
        // its drops fly to the catcher and into the backpack, and the balls' return brings the next wave.
        BlockMB block = scene.SpawnBlock(new Vector3(2, 5, 0), 1);
        Host.RunFrames(1);
        Console.WriteLine("Wave " + LevelManager.WaveLevel + ", blocks: " + BlockMB.blocks.Count);
        GameObject field = Turret.Instance.gameObject;
        Host.PointerDown(field);
        Host.SetMousePosition(new Vector3(2, 5, 0));
        Host.RunFrames(1);
        Host.PointerUp(field);
        Console.WriteLine("Balls fired: " + Ball.balls.Count + " along " + Turret.Instance.direction);
        Host.RunSeconds(1);
        Console.WriteLine("Block broken: " + (block == null) + ", blocks left: " + BlockMB.blocks.Count);
        Host.RunSeconds(4);
        Console.WriteLine("Balls in flight: " + Ball.balls.Count + ", wave " + LevelManager.WaveLevel
            + ", waves passed " + LevelManager.WaveLevelsPassed);
        Console.WriteLine("Drops still flying: " + UnityEngine.Object.FindObjectsOfType<Drop>().Length);
        PrintBackpack(scene);

        // The ore and the coal are dragged into the smelter, which makes the product after the ore's smelt time.
        Host.Drag(SlotOf(scene, scene.ironOre), scene.smelter.ore.gameObject);
        Host.Drag(SlotOf(scene, scene.coal), scene.smelter.fuel.gameObject);
        Console.WriteLine("Smelter burning: " + scene.smelter.Burning + ", timer " + scene.smelter.timerUI.text);
        Host.RunSeconds(scene.ironOre.smeltTime + 0.5f);
        ItemMB product = scene.smelter.product.item;
        Console.WriteLine("Smelter product: " + (product.dropD != null ? product.dropD.title + " x" + product.count : "none")
            + ", ore left " + scene.smelter.ore.item.count + ", fuel left " + scene.smelter.fuel.item.count);

        // Collecting the product puts it into the backpack.
        scene.smelter.product.OnClick();
        PrintBackpack(scene);
    }

    static GameObject SlotOf(DemoScene scene, DropD item)
    {
        return scene.backpack.slots.First(slot => slot.item.dropD == item).gameObject;
    }

    static void PrintBackpack(DemoScene scene)
    {
        var stacks = scene.backpack.slots.Where(slot => slot.item.dropD != null && slot is SlotMBInventory)
            .Select(slot => slot.item.dropD.title + " x" + slot.item.count);
        Console.WriteLine("Backpack: " + string.Join(", ", stacks) + "; gold " + GoldCounter.Gold);
    }
}
