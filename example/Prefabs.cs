/*
 * Builds the enemy and item object trees that serve both as loadable prefabs and as copies placed
 * inside the level. Body lays out the shared humanoid skeleton of tagged, hittable bones and
 * returns its root. BuildM01, BuildM02 and BuildM03 then hang their meshes on the root's
 * head_mount and weapon_mount and attach their enemy script with its attack and score values. The
 * window enemy, the swarm monster and the items build their own smaller trees with the same Make,
 * Bone, PS and Blood helpers of the partial class.
 */
using UnityEngine;
using UnityEngine.AI;

namespace OBROVIK.Example
{
    /// <summary>
    /// The prefabs that Resources.Load serves (and the scene's own copies of the same bodies).
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// A humanoid body named with prefix p: head and arm meshes, a ragdoll of hittable bones
        /// under p_root with the head and weapon mounts, the effects, and the animator, sound and
        /// agent the Enemy base uses.
        /// </summary>
        static Transform Body(GameObject enemy, string p)
        {
            Transform e = enemy.transform;
            enemy.Add<Animator>();
            enemy.Add<AudioSource>();
            // The agent's stopping distance is 3 units.
            enemy.Add<NavMeshAgent>(a => a.stoppingDistance = 3);
            Make(e, p + "_head_mesh");
            Make(e, p + "_lft_arm_mesh");
            Make(e, p + "_rgt_arm_mesh");
            // Bone positions are local to their parent, so they add up: the root is at y 1, the
            // spine at 1.5 and the head at 2 in the enemy's space.
            Transform root = Bone(e, p + "_root", 0, 1, 0).transform;
            Transform spine = Bone(root, p + "_spine02", 0, 0.5f, 0).transform;
            Transform head = Bone(spine, p + "_head", 0, 0.5f, 0).transform;
            Make(head, p + "_eyes_mesh");
            // The left arm goes out along negative x, 0.5 per joint, with the hand mount 0.3
            // further out. The right arm mirrors it at +0.5 but gets no mount.
            Transform lftShoulder = Bone(spine, p + "_lft_shoulder", -0.5f, 0.3f, 0).transform;
            Transform lftElbow = Bone(lftShoulder, p + "_lft_elbow", -0.5f, 0, 0).transform;
            Make(lftElbow, p + "_lft_hand_mount", -0.3f, 0, 0);
            Transform rgtShoulder = Bone(spine, p + "_rgt_shoulder", 0.5f, 0.3f, 0).transform;
            Bone(rgtShoulder, p + "_rgt_elbow", 0.5f, 0, 0);
            Transform lftHip = Bone(root, p + "_lft_hip", -0.3f, -0.3f, 0).transform;
            Bone(lftHip, p + "_lft_knee", 0, -0.4f, 0);
            Transform rgtHip = Bone(root, p + "_rgt_hip", 0.3f, -0.3f, 0).transform;
            Bone(rgtHip, p + "_rgt_knee", 0, -0.4f, 0);
            // the hat rides well above the head, out of the way of shots at the head
            Make(root, "head_mount", 0, 2.5f, 0);
            Make(root, "weapon_mount", 1.3f, 0, 0.6f);
            // Both effects share one FXContainer, because Make reuses an existing child of that
            // name.
            PS(e, "FXContainer/flies_ps");
            Blood(e, "FXContainer/blood_ps");
            // The root is returned because both mounts are its direct children, where
            // Transform.Find looks them up.
            return root;
        }

        /// <summary>
        /// A mesh hung from a mount. The kinematic body keeps physics from moving it, and the mesh
        /// collider starts enabled only when colliderOn is true; each call here passes false.
        /// </summary>
        static GameObject Loose(Transform parent, string name, bool colliderOn)
        {
            GameObject mesh = Make(parent, name);
            mesh.Add<MeshCollider>(c => c.enabled = colliderOn);
            mesh.Add<Rigidbody>(r => r.isKinematic = true);
            return mesh;
        }

        static GameObject BuildM01(Transform parent, string name, bool hasWeapon)
        {
            GameObject m01 = Make(parent, name);
            Transform root = Body(m01, "m01");
            // The hat goes on head_mount, found directly under the returned root.
            Loose(root.Find("head_mount"), "m01_asset_mesh", false);
            Loose(root.Find("weapon_mount"), "m01_weapon_mesh", false);
            m01.Add<M01>(m => { m.hasWeapon = hasWeapon; m.attackPower = 10; m.scorePoints = 10; });
            return m01;
        }

        static GameObject BuildM02(Transform parent, string name)
        {
            GameObject m02 = Make(parent, name);
            Transform root = Body(m02, "m02");
            Loose(root.Find("head_mount"), "m02_asset_mesh", false);
            // The sickle gets a trigger collider, a kinematic body and its own Sickle script,
            // unlike the weapons hung through Loose with their collider off.
            GameObject sickle = Make(root.Find("weapon_mount"), "m02_weapon_mesh");
            sickle.Add<Rigidbody>(r => r.isKinematic = true);
            sickle.Add<MeshCollider>(c => c.isTrigger = true);
            sickle.Add<Sickle>();
            m02.Add<M02>(m => { m.attackPower = 10; m.scorePoints = 20; });
            return m02;
        }

        static GameObject BuildM03(Transform parent, string name)
        {
            GameObject m03 = Make(parent, name);
            Transform root = Body(m03, "m03");
            // This body gets a weapon mesh only; nothing is hung on head_mount.
            Loose(root.Find("weapon_mount"), "m03_weapon_mesh", false);
            m03.Add<M03>(m => { m.attackPower = 15; m.scorePoints = 20; });
            return m03;
        }

        /// <summary>
        /// The window enemy: its show/hide trigger, the model with its bones, gun and flies, the
        /// blood effect and the window's glowing pane.
        /// </summary>
        static GameObject BuildM04(Transform parent, string name)
        {
            GameObject m04 = Make(parent, name);
            m04.Add<Animator>();
            m04.Add<AudioSource>();
            // A 6-unit trigger cube with action show_hide_m04, placed 3 below and 6 behind in the
            // enemy's local space.
            MakeTrigger(m04.transform, "trigger", "show_hide_m04", 6).transform.localPosition = new Vector3(0, -3, -6);
            Transform model = Make(m04.transform, "model").transform;
            Transform root = Bone(model, "m04_root", 0, 0, 0).transform;
            Bone(root, "m04_head", 0, 0.6f, 0);
            Loose(root, "m04_weapon_mesh", false).transform.localPosition = new Vector3(0.5f, 0.6f, 0.5f);
            PS(root, "flies_ps");
            Blood(m04.transform, "blood_ps");
            // Make creates window_ref on the way to emission_mesh.
            Make(m04.transform, "window_ref/emission_mesh").Add<MeshRenderer>();
            m04.Add<M04>(m => { m.fireRate = 1; m.attackPower = 10; m.scorePoints = 15; m.shoutClip = Clip("m04_shout"); });
            return m04;
        }

        static GameObject BuildSwarmMonster()
        {
            // Made with a null parent, so each call makes a new root.
            GameObject monster = Make(null, "swarm_monster");
            monster.Add<Animator>();
            monster.Add<NavMeshAgent>();
            Transform root = Bone(monster.transform, "swarm_monster_root", 0, 0.5f, 0).transform;
            Bone(root, "swarm_monster_head", 0, 0.5f, 0);
            PS(monster.transform, "FXContainer/flies_ps");
            Blood(monster.transform, "FXContainer/blood_ps");
            monster.Add<SwarmMonster>();
            return monster;
        }

        /// <summary>
        /// Items differ only by name, type and power. The pickup clip is named after the item, e.g.
        /// item_shells_pickup. The trigger sphere of radius 0.3 sits on a kinematic body, so
        /// contacts reach the item without moving it.
        /// </summary>
        static GameObject BuildItem(string name, Item.ItemType type, int power)
        {
            GameObject item = Make(null, name);
            item.Add<Rigidbody>(r => r.isKinematic = true);
            item.Add<SphereCollider>(c => { c.isTrigger = true; c.radius = 0.3f; });
            item.Add<MeshRenderer>();
            item.Add<Item>(i => { i.type = type; i.itemPower = power; i.pickupAudio = Clip(name + "_pickup"); });
            return item;
        }
    }
}
