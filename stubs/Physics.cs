// Stand-in for the engine API: box colliders and trigger contacts, written for this project's
// scripts. Nothing is rendered or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
    }

    // An axis-aligned box at the world position plus center; rotation and scale are left out.
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = Vector3.one;
    }

    internal static class Triggers
    {
        private const float Cell = 4f;

        private sealed class Box
        {
            public BoxCollider collider;
            public Vector3 min;
            public Vector3 max;
            public bool listens;
            public int first;
            public int last;
        }

        private static Dictionary<long, KeyValuePair<BoxCollider, BoxCollider>> contacts = new Dictionary<long, KeyValuePair<BoxCollider, BoxCollider>>();

        internal static void Clear()
        {
            contacts.Clear();
        }

        private static bool Live(BoxCollider c)
        {
            return !c.destroyed && c.owner.activeInHierarchy;
        }

        // Finds the overlapping pairs where one side has a trigger message, among boxes bucketed by z.
        internal static void Step()
        {
            List<Box> boxes = new List<Box>();
            Dictionary<int, List<Box>> cells = new Dictionary<int, List<Box>>();
            foreach (GameObject go in Runtime.Objects)
            {
                if (!go.activeInHierarchy)
                    continue;
                bool listens = false;
                foreach (Component c in go.components)
                {
                    if (Runtime.HasTriggerMessage(c))
                        listens = true;
                }
                foreach (Component c in go.components)
                {
                    // Every box collider takes part, with no isTrigger flag and no Rigidbody
                    // required. Unity sends trigger messages only when one of the two colliders is
                    // a trigger and a Rigidbody is involved.
                    if (!(c is BoxCollider collider))
                        continue;
                    Vector3 centre = go.transform.position + collider.center;
                    Vector3 half = collider.size * 0.5f;
                    half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
                    Box box = new Box { collider = collider, min = centre - half, max = centre + half, listens = listens };
                    box.first = (int)Math.Floor(box.min.z / Cell);
                    box.last = (int)Math.Floor(box.max.z / Cell);
                    boxes.Add(box);
                    for (int k = box.first; k <= box.last; k++)
                    {
                        if (!cells.TryGetValue(k, out List<Box> list))
                        {
                            list = new List<Box>();
                            cells[k] = list;
                        }
                        list.Add(box);
                    }
                }
            }

            Dictionary<long, KeyValuePair<BoxCollider, BoxCollider>> now = new Dictionary<long, KeyValuePair<BoxCollider, BoxCollider>>();
            foreach (Box box in boxes)
            {
                if (!box.listens)
                    continue;
                for (int k = box.first; k <= box.last; k++)
                {
                    if (cells.TryGetValue(k, out List<Box> list))
                    {
                        foreach (Box other in list)
                            Test(box, other, now);
                    }
                }
            }

            Dictionary<long, KeyValuePair<BoxCollider, BoxCollider>> before = contacts;
            contacts = now;
            foreach (KeyValuePair<long, KeyValuePair<BoxCollider, BoxCollider>> pair in now)
            {
                if (before.ContainsKey(pair.Key))
                    continue;
                BoxCollider a = pair.Value.Key;
                BoxCollider b = pair.Value.Value;
                if (Live(a) && Live(b))
                    Runtime.SendTrigger(a.owner, b, true);
                if (Live(a) && Live(b))
                    Runtime.SendTrigger(b.owner, a, true);
            }
            foreach (KeyValuePair<long, KeyValuePair<BoxCollider, BoxCollider>> pair in before)
            {
                if (now.ContainsKey(pair.Key))
                    continue;
                BoxCollider a = pair.Value.Key;
                BoxCollider b = pair.Value.Value;
                // A pair whose object went inactive or was destroyed is dropped without a message.
                if (Live(a) && Live(b))
                {
                    Runtime.SendTrigger(a.owner, b, false);
                    Runtime.SendTrigger(b.owner, a, false);
                }
            }
        }

        private static void Test(Box a, Box b, Dictionary<long, KeyValuePair<BoxCollider, BoxCollider>> found)
        {
            if (ReferenceEquals(a.collider.owner, b.collider.owner))
                return;
            if (a.min.x > b.max.x || b.min.x > a.max.x || a.min.y > b.max.y || b.min.y > a.max.y || a.min.z > b.max.z || b.min.z > a.max.z)
                return;
            int idA = a.collider.GetInstanceID();
            int idB = b.collider.GetInstanceID();
            long key = idA < idB ? ((long)idA << 32) | (uint)idB : ((long)idB << 32) | (uint)idA;
            if (!found.ContainsKey(key))
                found[key] = idA < idB ? new KeyValuePair<BoxCollider, BoxCollider>(a.collider, b.collider) : new KeyValuePair<BoxCollider, BoxCollider>(b.collider, a.collider);
        }
    }
}
