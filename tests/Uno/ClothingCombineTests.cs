/*
 * Checks that TransformUtil.ChangeCloth merges garments' skinned meshes into one
 * SkinnedMeshRenderer on the body, mapping each garment bone to the body bone of the same name.
 * Bones builds a root with named child bones. Cloth adds a skinned mesh with a given vertex count,
 * one triangle, one material, and bones taken from its own children in the order the names are
 * given.
 */
using System.Linq;
using Talmenix.Uno;
using UnityEngine;
using Xunit;

// Job 19: clothes combined onto the body's skeleton.
public class ClothingCombineTests : UnoTest
{
    static Transform Bones(string root, params string[] names)
    {
        var r = new GameObject(root).transform;
        foreach (var n in names) new GameObject(n).transform.SetParent(r);
        return r;
    }

    static Transform Cloth(string name, int vertices, Material mat, params string[] bones)
    {
        var cloth = Bones(name, bones);
        var skin = new GameObject(name + "Mesh").AddComponent<SkinnedMeshRenderer>();
        skin.transform.SetParent(cloth);
        skin.sharedMesh = new Mesh { vertices = new Vector3[vertices], triangles = new[] { 0, 1, 2 } };
        skin.bones = bones.Select(b => cloth.Find(b)).ToArray();
        skin.sharedMaterials = new[] { mat };
        return cloth;
    }

    [Fact]
    public void ClothesBecomeOneMeshOnTheBodysBones()
    {
        var body = Bones("body", "hip", "spine");
        Material shirtMat = new Material((Shader)null) { name = "shirt" }, pantsMat = new Material((Shader)null) { name = "pants" };
        TransformUtil.ChangeCloth(body, Cloth("shirt", 3, shirtMat, "spine", "hip"), Cloth("pants", 4, pantsMat, "hip"));

        var skin = body.GetComponent<SkinnedMeshRenderer>();
        // The merged mesh takes the name of the first garment.
        Assert.Equal("shirt", skin.sharedMesh.name);
        // The shirt's 3 vertices plus the pants' 4 give 7, and the pants' triangle 0,1,2 moves up
        // by 3 to become 3,4,5 in the second sub-mesh.
        Assert.Equal(7, skin.sharedMesh.vertices.Length);
        Assert.Equal(new[] { 3, 4, 5 }, skin.sharedMesh.GetTriangles(1)); // one sub-mesh a garment
        // Bones are appended garment by garment, with the shirt's spine and hip first and then the
        // pants' hip, so duplicates stay.
        Assert.Equal(new[] { body.Find("spine"), body.Find("hip"), body.Find("hip") }, skin.bones);
        Assert.Equal(new[] { shirtMat, pantsMat }, skin.sharedMaterials);
    }

    [Fact]
    public void ABoneTheBodyLacksKeepsTheLaterBonesInPlace()
    {
        var body = Bones("body", "hip", "spine");
        var hat = Cloth("hat", 3, new Material((Shader)null), "head", "spine");
        var head = hat.Find("head");
        TransformUtil.ChangeCloth(body, hat);
        // The body has no head bone, so the hat's own head transform stays at index 0, and spine
        // still maps to the body's spine at index 1.
        Assert.Equal(new[] { head, body.Find("spine") }, body.GetComponent<SkinnedMeshRenderer>().bones);
    }
}
