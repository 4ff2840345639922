/*
 * Checks GameObjectPool, MonoBehaviourPool and ObjectPool. It covers reuse order, what Get and Set
 * do to stored objects, growth from capacity to maximum, and what happens to objects set into a
 * full pool.
 */
using Talmenix.Uno;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Job 11: object pools.
public class PoolTests : UnoTest
{
    class Bullet : MonoBehaviour { }
    /// <summary>
    /// This is the exact console line expected when a full pool refuses an object.
    /// </summary>
    const string Overflow = "Error: 缓存池溢出!请检查缓存操作是否正确!";

    [Fact]
    public void PooledObjectsAreReusedOldestFirst()
    {
        // The pool has a capacity of 1 and a maximum of 2, as the second test shows, and stored
        // objects are parented under a container with the given name.
        var pool = new GameObjectPool(true, "[Bullets]", 1, 2);
        GameObject a = pool.Get(), b = pool.Get();
        Assert.NotSame(a, b);
        Assert.True(pool.Set(a));
        Assert.True(pool.Set(b));
        Assert.False(a.activeSelf);
        Assert.Equal("[Bullets]", a.transform.parent.name);
        // The pool hands back the oldest stored object first, reactivated and taken out of the
        // container.
        Assert.Same(a, pool.Get());
        Assert.True(a.activeSelf);
        Assert.Null(a.transform.parent);
        Assert.Same(b, pool.Get());

        var loose = new GameObjectPool(false); // a scene pool in a player keeps no container
        var c = loose.Get();
        loose.Set(c);
        Assert.Null(c.transform.parent);

        var holder = new GameObject("holder");
        // The pool adds Bullet components to holder, and the two callbacks disable a script on Set
        // and enable it on Get.
        var scripts = new MonoBehaviourPool<Bullet>(holder, s => s.enabled = false, s => s.enabled = true);
        var s1 = scripts.Get();
        Assert.Same(holder, s1.gameObject);
        scripts.Set(s1);
        Assert.False(s1.enabled);
        Assert.Same(s1, scripts.Get());
        Assert.True(s1.enabled);
    }

    [Fact]
    public void ObjectsBeyondThePoolsLimitAreDestroyed()
    {
        var pool = new GameObjectPool(true, null, 1, 2);
        // All four objects are distinct, because the pool has stored nothing yet.
        GameObject a = pool.Get(), b = pool.Get(), c = pool.Get(), d = pool.Get();
        pool.Set(a);
        pool.Set(b); // past the capacity: it grows up to the maximum
        Assert.DoesNotContain(Overflow, Logged);
        // c goes past the maximum of 2, so Set returns false and logs Overflow once.
        Assert.False(pool.Set(c));
        Assert.Contains(Overflow, Logged);

        pool.AutoExpand = false;
        pool.Purge(); // destroys a and b
        var e = pool.Get();
        pool.Set(e);
        // With AutoExpand off, the capacity of 1 is already filled by e.
        Assert.False(pool.Set(d)); // past the capacity, and quietly
        Assert.Single(Logged, Overflow);
        // Destroy takes effect only after a frame. Destroyed objects then compare equal to null,
        // while the stored e survives.
        Player.Step();
        Assert.True(a == null && b == null && c == null && d == null);
        Assert.False(e == null);
    }

    [Fact]
    public void APoolWithoutADisposeFunctionRefusesWhenFull()
    {
        var pool = new ObjectPool<string>(1, 1) { AutoExpand = false };
        Assert.True(pool.Set("a"));
        Assert.False(pool.Set("b"));
        pool.AutoExpand = true;
        // AutoExpand cannot go past the maximum of 1. "b" and "c" were never stored, so Get
        // returns "a".
        Assert.False(pool.Set("c")); // past the maximum
        Assert.Equal("a", pool.Get());
    }
}
