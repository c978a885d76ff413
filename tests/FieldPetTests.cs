/*
 * Drives the pet manager through a hosted game loop and checks pets against the status table. It
 * covers the player's own field pet with its idle and follow AI, the menu preview, other players'
 * pets with their fades, and model caching. Each test starts a fresh host with
 * FoundationTests.Start, advances frames with "step" commands and finds objects by hierarchy path
 * through GameHost.Find. The manager is a singleton, so every test works on the instance the
 * current host made. Most tests end by asserting that Engine.Errors stayed empty.
 */
using System.Collections.Generic;
using Toram.Common.Pets;
using Toram.Common.Player;
using UnityEngine;
using Xunit;

public class FieldPetTests
{
    private static PetMobManager Pets
    {
        // Reads the singleton on every access rather than caching it, so each test gets the
        // instance belonging to the host it just started.
        get { return TargetableListManagerBase<PetMobManager>.Instance; }
    }

    /// <summary>Steps frames until the object at path is there (at most 10).</summary>
    private static GameObject StepUntil(GameHost host, string path)
    {
        // Find is checked before each step, so an object already present costs no frame. After ten
        // steps the last lookup is returned even when it is null, which is why callers assert on
        // the result.
        for (int i = 0; i < 10 && GameHost.Find(path) == null; i++)
            host.Run("step");
        return GameHost.Find(path);
    }

    private static Material BodyMaterial(GameObject pet)
    {
        // Takes the first SkinnedMeshRenderer on the pet or its children; colour assertions read
        // that renderer's shared material.
        return pet.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial;
    }

    [Fact]
    public void PetTablesAnswerForTheShippedPetsAndNothingForOthers()
    {
        FoundationTests.Start();
        PetMobStatusManager table = Pets.PetStatusManager;
        // Pet 50010's parameters come back as an id-to-value map. The same map is expected as the
        // player's bonus in the login test.
        Assert.Equal(new Dictionary<int, int> { { 1, 5 }, { 12, 3 } }, table.GetParameters(50010));
        Assert.Equal(11, table.GetModel(50800));
        Assert.Equal(150, table.GetScale(50800));
        Assert.Equal(0x808080, table.GetColor1(50800));
        Assert.Equal(0x406020, table.GetColor2(50800));
        Assert.Equal(4, table.GetMoveSpeed(50010));
        // The crista map list is keyed by base type, not by pet id, so the base type of 50800 is
        // looked up first.
        Assert.Equal(new List<int> { 13, 12, 11, 10, 9, 8, 7, 6, 5, 4, 3, 2, 1 }, table.GetPetCristaMapList(table.GetBaseType(50800)));

        // An unknown id such as 1 yields an empty map and zeros rather than an error. An unknown
        // base type such as 9 yields null.
        Assert.Empty(table.GetParameters(1));
        Assert.Equal(0, table.GetScale(1));
        Assert.Equal(0, table.GetMoveSpeed(1));
        Assert.Null(table.GetPetCristaMapList(9));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ThePetInBattleAtLoginIsInTheFieldWithItsBonus()
    {
        GameHost host = FoundationTests.Start();
        // The battle pet from the account appears as "Pet_" plus its id within ten frames. Its
        // table parameters become the player's bonus parameters.
        Assert.NotNull(StepUntil(host, "Pet_50010"));
        Assert.Equal(50010, Pets.CurrentPetId);
        Assert.Equal(Pets.PetStatusManager.GetParameters(50010), PlayerDataManager.GetPlayerDataManager().PlayerStatus.BonusParameters);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FieldPetWandersFollowsHidesAndGoes()
    {
        GameHost host = FoundationTests.Start();
        Transform player = PlayerDataManager.FindPlayer().transform;
        StepUntil(host, "Pet_50010");
        // Clears the login pet so that the next ShowPet starts with no pet out.
        Pets.DestroyPet();
        // A pet dismissed while its model loads is not placed when the load ends.
        Pets.ShowPet(new PetData { Id = 50020, Model = 12 });
        // 50020 is dismissed before its model has loaded. Only 50800 may then appear, and 50020
        // must never be placed.
        Pets.DestroyPet();
        Pets.ShowPet(new PetData { Id = 50800, Model = 11 });
        GameObject pet = StepUntil(host, "Pet_50800");
        Assert.NotNull(pet);
        Assert.Null(GameHost.Find("Pet_50020"));
        // The pet is placed two units behind the player, along the player's forward axis.
        Assert.Equal(player.position - player.forward * 2f, pet.transform.position);
        // A table scale of 150 becomes a local scale of 1.5 on each axis, i.e. 150 / 100.
        Assert.Equal(Vector3.one * 1.5f, pet.transform.localScale);
        // Table colour 1 goes to _RColor and colour 2 to _GColor. The material has no _BColor
        // property at all.
        Assert.Equal((Color)MathUtil.Int32RGBToColor32(0x808080), BodyMaterial(pet).GetColor("_RColor"));
        Assert.Equal((Color)MathUtil.Int32RGBToColor32(0x406020), BodyMaterial(pet).GetColor("_GColor"));
        Assert.False(BodyMaterial(pet).HasProperty("_BColor"));
        Assert.Equal(LayerMask.NameToLayer("Player"), pet.layer);

        // After 64 frames the idle AI is in charge and the pet is still within sqrt(65), about
        // 8.06 units, of the player.
        host.Run("step 64");
        Assert.NotNull(pet.GetComponent<PetMobSymbolAI>());
        Assert.True((pet.transform.position - player.position).sqrMagnitude < 65f);
        Assert.NotNull(pet.GetComponent<Animation>().Playing);

        // Moving the player 30 units away swaps the pet to the follow AI and the run animation
        // within one frame.
        player.position = new Vector3(30f, 0f, 0f);
        host.Run("step");
        Assert.NotNull(pet.GetComponent<PetMobFollowAI>());
        Assert.Equal(PetMobAnimation.Run, pet.GetComponent<Animation>().Playing);
        // 48 frames later the follow AI has been removed and the idle AI is back, with the pet
        // again inside the same radius.
        host.Run("step 48");
        Assert.Null(pet.GetComponent<PetMobFollowAI>());
        Assert.NotNull(pet.GetComponent<PetMobSymbolAI>());
        Assert.True((pet.transform.position - player.position).sqrMagnitude < 65f);

        // Setting the other-player view preference to the Pet flag moves the pet from the Player
        // layer to ClippingLayer by the next frame.
        PlayerPrefs.SetInt("OtherPlayerViewLevel", (int)OptionsGraphics.OtherPlayerViewFlag.Pet);
        host.Run("step");
        Assert.Equal(LayerMask.NameToLayer("ClippingLayer"), pet.layer);

        // The object goes one frame after DestroyPet, and CurrentPetId falls back to 0.
        Pets.DestroyPet();
        host.Run("step");
        Assert.Null(GameHost.Find("Pet_50800"));
        Assert.Equal(0, Pets.CurrentPetId);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PreviewIdlesUnderItsParentOnTheUILayer()
    {
        GameHost host = FoundationTests.Start();
        GameObject view = new GameObject("PetView");
        // The preview coroutine runs on the manager. Both the parent and the second transform
        // argument are the view, so the preview ends up as a child of the view.
        Pets.StartCoroutine(Pets.ShowPetPreviewIEnumerator(50010, 10, new Vector3(1f, 5f, 0f), Quaternion.identity, view.transform, view.transform));
        GameObject preview = StepUntil(host, "PetView/Pet_Preview_500");
        Assert.NotNull(preview);
        // The given height of 5 is dropped and only x is kept: (1, 5, 0) becomes a local position
        // of (1, 0, 0).
        Assert.Equal(new Vector3(1f, 0f, 0f), preview.transform.localPosition);
        Assert.Equal(LayerMask.NameToLayer("UI3DCamera"), preview.layer);
        Assert.Equal(PetMobAnimation.Natural, preview.GetComponent<Animation>().Playing);
        Assert.Equal((Color)MathUtil.Int32RGBToColor32(0xE08030), BodyMaterial(preview).GetColor("_RColor"));
        host.Run("step");
        // The LoadingModel placeholder under the view is gone one frame after the preview appears.
        Assert.Null(GameHost.Find("PetView/LoadingModel"));

        Pets.DestroyPetPreview();
        host.Run("step");
        Assert.Null(GameHost.Find("PetView/Pet_Preview_500"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Builds an owner with pet 50800 whose archetype position matches its transform. It registers
    /// the owner with SetOtherPlayer before any pet data arrives.
    /// </summary>
    private static OtherPlayer AddOtherPlayer(int id, Vector3 position)
    {
        GameObject go = new GameObject("Other_" + id);
        go.transform.position = position;
        OtherPlayer other = go.AddComponent<OtherPlayer>();
        other.OtherPlayerId = id;
        other.PetId = 50800;
        other.Archetype = new ArchetypeProperties { Position = new[] { position.x, position.y, position.z } };
        Pets.SetOtherPlayer(other);
        return other;
    }

    [Fact]
    public void OtherPlayersPetFadesInFollowsAndFadesOut()
    {
        GameHost host = FoundationTests.Start();
        OtherPlayer other = AddOtherPlayer(7, new Vector3(10f, 0f, 0f));
        PetData petData = new PetData { Id = 50800, Model = 11, AvatarUuid = 7 };
        // AvatarUuid 7 matches the owner's id, so the pet is filed under key 7 in otherPetList.
        Pets.addOtherPlayerPet(petData);
        GameObject pet = StepUntil(host, "OtherPet_50800");
        Assert.NotNull(pet);
        // With the owner at (10, 0, 0), the pet appears two units off along z, at (10, 0, 2).
        Assert.Equal(new Vector3(10f, 0f, 2f), pet.transform.position);
        Assert.Equal(Vector3.one * 1.5f, pet.transform.localScale);
        Assert.Equal(LayerMask.NameToLayer("OtherPlayer"), pet.layer);
        Assert.Same(pet, Pets.otherPetList[7]);
        Assert.Equal((Color)MathUtil.Int32RGBToColor32(0x406020), BodyMaterial(pet).GetColor("_GColor"));

        // After 16 frames the fade-in has finished: the manager's alpha and the material's alpha
        // are both 1.
        host.Run("step 16");
        FadeAnimationManager fade = pet.GetComponent<FadeAnimationManager>();
        Assert.Equal(1f, fade.CurrentAlpha);
        Assert.Equal(1f, BodyMaterial(pet).color.a);
        Assert.NotNull(pet.GetComponent<OtherPetMobSymbolAI>());

        // Moving the owner 30 units away makes the pet switch to its follow AI, as the player's
        // own pet does.
        other.transform.position = new Vector3(40f, 0f, 0f);
        host.Run("step");
        Assert.NotNull(pet.GetComponent<OtherPetMobFollowAI>());
        host.Run("step 48");
        Assert.True((pet.transform.position - other.transform.position).sqrMagnitude < 65f);

        // removeOtherPlayerPet drops the list entry at once but leaves the object to fade. The
        // fade is in Out mode within 4 frames and the object is destroyed within 8 more.
        Pets.removeOtherPlayerPet(petData);
        Assert.Empty(Pets.otherPetList);
        host.Run("step 4");
        Assert.Equal(FadeAnimationManager.FadeMode.Out, fade.Mode);
        host.Run("step 8");
        Assert.Null(GameHost.Find("OtherPet_50800"));

        // The same pet data can be added again after a removal. Removing the owner itself also
        // fades the pet out and empties otherPlayerDataList.
        Pets.addOtherPlayerPet(petData);
        Assert.NotNull(StepUntil(host, "OtherPet_50800"));
        host.Run("step 16");
        Pets.RemoveOtherPlayer(7);
        host.Run("step 12");
        Assert.Null(GameHost.Find("OtherPet_50800"));
        Assert.Empty(Pets.otherPlayerDataList);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OtherPlayersPetRemovedBeforeItStartsGoesAtOnce()
    {
        // Covers two races with the owner leaving: before the pet object exists, and in the frame
        // it is created. In both cases the pet goes within a few frames.
        GameHost host = FoundationTests.Start();
        PetData petData = new PetData { Id = 50800, Model = 11, AvatarUuid = 7 };
        // The owner leaves while the pet loads: the pet finds no owner when it is made.
        AddOtherPlayer(7, Vector3.zero);
        Pets.addOtherPlayerPet(petData);
        Pets.RemoveOtherPlayer(7);
        host.Run("step 4");
        Assert.Null(GameHost.Find("OtherPet_50800"));

        // The owner leaves in the frame the pet is made, before its manager starts.
        AddOtherPlayer(7, Vector3.zero);
        Pets.addOtherPlayerPet(petData);
        Assert.NotNull(StepUntil(host, "OtherPet_50800"));
        Pets.RemoveOtherPlayer(7);
        host.Run("step");
        Assert.Null(GameHost.Find("OtherPet_50800"));
        Assert.Empty(Pets.otherPetList);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ModelLoadGoesOnPastModelsAlreadyCached()
    {
        GameHost host = FoundationTests.Start();
        ResourceManager resources = Singleton<ResourceManager>.Instance;
        // The first load caches mob_10. The second list starts with that cached model and must
        // still go on to load mob_11.
        Pets.StartCoroutine(Pets.InitializePetModel(new List<int> { 10 }));
        host.Run("step 4");
        Assert.True(resources.ContainsCache("mob_10"));
        Pets.StartCoroutine(Pets.InitializePetModel(new List<int> { 10, 11 }));
        host.Run("step 4");
        Assert.True(resources.ContainsCache("mob_11"));
    }
}
