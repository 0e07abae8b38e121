/*
 * Base weapon behaviour for a Character. updateUI takes a WeaponSimpleData, copies its cooldown
 * and builds pooled muzzle-flash children under firePos, and it must run before Fire, which reads
 * weaponData. Fire plays sound and flash effects, then deals damage one of three ways. While
 * BattleUIController has an nbZombie, damage goes straight to it or to BattleScene's
 * currBreakZombie list. Otherwise a pooled Bullet is configured when BulletPrefab is set, or a
 * melee sweep hits targets in range, nearest first, with falloff and piercing. DamageCorrection
 * supplies the base damage and is virtual.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Weapon : MonoBehaviour {
    public enum AnimType {
        Dao = 1,
        HandGun = 2,
        Machinegun = 3,
        Shotgun = 4,
        SniperRifle = 6,
        Bazooka = 7,
        EnergyWeapons = 8
    }
    public Transform firePos;
    public Character hero;

    protected WeaponSimpleData weaponData;
    protected GameObject fireAnimator;
    public Animator jumpAnimator;
    private float _cooldown;
    /// <summary>
    /// Read-only view of the Cooldown value copied from weaponData in updateUI.
    /// </summary>
    public float cooldown {
        get {
            return _cooldown;
        }
    }

    private string[] firesName;
    /// <summary>
    /// Reset to 0 in updateUI, which then looks up only the first flash name.
    /// </summary>
    protected int fireIndex;

    public virtual void OnEnable() {
        if(firePos != null) {
            // Calls SetChildActive on firePos with an empty name, the same call updateUI makes
            // after building the flash children, so both leave them in the same state.
            TransformExtension.SetChildActive(firePos, string.Empty);
        }
    }

    public virtual void updateUI(WeaponSimpleData _weaponData) {
        fireIndex = 0;
        weaponData = _weaponData;
        _cooldown = weaponData.Cooldown;
        if(firePos != null) {
            var bulletPrefab = weaponData.FirePrefabName;
            if(string.IsNullOrEmpty(bulletPrefab) || firePos == null) {
                Debug.LogError(weaponData.Name + "FirePrefabName is null!");
            } else {
                TransformExtension.DestroyAllChild(firePos);
                // FirePrefabName is comma separated. Each entry is borrowed from the pool, renamed
                // to its entry so FindChild can locate it, attached and hidden. For example, "a,b"
                // yields two children.
                firesName = Util.GetStringArrayFromString(bulletPrefab, ',');
                foreach (var fire in firesName) {
                    GameObject go = PoolManager.Instance.BorrowResource("Prefab/Weapons/GunFrie/" + fire);
                    go.name = fire;
                    TransformExtension.AttachChild(firePos, go.transform, true);
                    go.SetActive(false);
                }
                fireAnimator = firePos.FindChild(firesName[fireIndex]).gameObject;
                TransformExtension.SetChildActive(firePos, string.Empty);
            }
        }
        if(jumpAnimator != null) {
            // Clears a jump trigger left pending from before the weapon data changed.
            jumpAnimator.ResetTrigger("jump");
        }
    }

    public virtual void Fire() {
        AudioManager.PlaySound(weaponData.FireSoundPath,1.0f);
        var bulletPrefab = weaponData.BulletPrefab;
        //播放火焰动效
        if(fireAnimator != null) {
            // Switching off then on restarts the flash even if it is still playing.
            fireAnimator.SetActive(false);
            fireAnimator.SetActive(true);
        }
        if(jumpAnimator != null) {
            jumpAnimator.SetTrigger("jump");
        }
        //强袭
        if(BattleUIController.Instance.nbZombie != null) {
            AudioManager.PlaySound(AudioManager.Breaking_NormalexplodeSoundFilePath, 1f);
            switch(weaponData.AnimType) { // 1:刀, 2:手枪，3：冲锋枪/战术突击, 4:霰弹枪, 6:狙击枪7:火箭炮, 8:高级武器
            case (int) AnimType.HandGun:
            case (int) AnimType.Machinegun:
            case (int) AnimType.SniperRifle:
                BattleUIController.Instance.nbZombie.TakeDamage(DamageCorrection() * 3 * BattleScene.Instance.comboDamageScale, weaponData.AttackType, false);
                BattleUIController.Instance.nbZombie.AddExtraPrefab(PoolManager.Hit_fly_1_aFilePath);
                BattleUIController.Instance.combo.AddCombo();
                break;
            case (int) AnimType.Shotgun:
            case (int) AnimType.Bazooka:
            case (int) AnimType.EnergyWeapons:
                var currBreakZombie = new System.Collections.Generic.List<Zombie>();
                // Takes a copy without null or dying zombies, so damage and effects only reach
                // live targets.
                foreach(var zombie in BattleScene.Instance.currBreakZombie) {
                    if(zombie != null && !zombie.Dying) {
                        currBreakZombie.Add(zombie);
                    }
                }

                if(weaponData.AnimType == (int) AnimType.EnergyWeapons) {

                    // Draws a chain of lines: each one runs from the previous point to the next
                    // target, and then start moves to that target. The angle is Atan2 converted to
                    // degrees, and the x scale is distance divided by 4.3, so a gap of 8.6 gives
                    // scale 2.
                    var start = firePos.position;
                    foreach(var target in currBreakZombie) {
                        if(!string.IsNullOrEmpty(weaponData.BulletLinePrefab)) {
                            var item = PoolManager.Instance.BorrowResource(weaponData.BulletLinePrefab);
                            item.GetComponent<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[weaponData.BulletLinePrefab];
                            item.transform.parent = BattleScene.Instance.enemiesRoot;
                            item.transform.position = Vector3.zero;
                            var distance = (Vector2) (target.transform.position - start);
                            var angle = Mathf.Atan2(distance.y, distance.x) * 180 / 3.1415926535898f;
                            item.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                            item.transform.localScale = new Vector3(distance.magnitude / 4.3f, 1, 1);
                            item.transform.position = start;
                            start = target.transform.position;
                        }
                    }
                }

                foreach(var target in currBreakZombie) {
                    target.TakeDamage(DamageCorrection() * 3 * BattleScene.Instance.comboDamageScale, weaponData.AttackType, false);
                    target.AddExtraPrefab(PoolManager.Hit_fly_1_aFilePath);
                    BattleUIController.Instance.combo.AddCombo();
                }
                break;
            }
        } else {
            //发射子弹
            if(!string.IsNullOrEmpty(bulletPrefab)) {

                Transform t = PoolManager.Instance.BorrowResource(bulletPrefab).transform;
                TransformExtension.AttachChild(BattleScene.Instance.enemiesRoot, t, false);
                var bullet = t.GetComponent<Bullet>();
                t.position = firePos.position;
                // Random spread in the range minus to plus BulletYOffset degrees. For example,
                // with offset 10 and Random.value 0.75, the spread is 5 degrees.
                t.localEulerAngles = new Vector3(0, 0, (Random.value - 0.5f) * 2 * weaponData.BulletYOffset);

                // The bullet scales with the hero's current size against its default, so a hero at
                // 1.5 times default fires bullets 1.5 times their default scale.
                t.localScale = bullet.defaultlocalScale * hero.transform.localScale.x / hero.defaultlocalScale.x;

                bullet.attackType = weaponData.AttackType;
                bullet.hitSound = weaponData.HitSoundPath;
                bullet.damage = DamageCorrection();
                bullet.maxDistance = weaponData.BulletsMaxRange;
                // Speed is negative on x when the hero is flipped, so bullets travel the way the
                // hero faces.
                bullet.moveSpeed = new Vector2(weaponData.BulletsSpeed * (hero.Flipped ? -1 : 1), 0);
                bullet.FreezingTime = weaponData.FreezingTime;
                // Knockback is stored as text and parsed with the invariant culture, so a decimal
                // point is read the same on every locale.
                bullet.Knockback = float.Parse(weaponData.Knockback, System.Globalization.CultureInfo.InvariantCulture);
                bullet.damageRange = new Vector2(weaponData.RangeX, weaponData.RangeY);
                bullet.SetFlipped(!hero.Flipped);
                bullet.HitEffectPrefab = weaponData.HitEffectPrefab;
                bullet._weapon = this;

                bullet.Init(PoolManager.Instance._resourcePool[bulletPrefab]);

                BattleScene.Instance._fireCounter++;
            } else {
                //近身攻击
                var list = new System.Collections.Generic.SortedList<float, Character>();
                Character[] targets = null;
                // Heroes and mechs sweep the enemies; any other character can only hit the
                // player's hero.
                if(hero is Hero || hero is Mech) {
                    targets = BattleScene.Instance.GetEnemies();
                } else {
                    targets = new Character[] {
                        BattleScene.Instance.hero
                    };
                }
                foreach(var target in targets) {
                    if(target.Dying) {
                        continue;
                    }
                    if(target.CompareTag("Fence")) {
                        continue;
                    }
                    // Mirrored for a flipped hero, so positive x always means in front; targets
                    // behind are skipped below.
                    var offset = (target.transform.position - hero.transform.position);
                    if(hero.Flipped) {
                        offset.x = -offset.x;
                    }
                    
                    var targetX = target.colliderBorder.x * target.transform.localScale.x;
                    var targetY = target.colliderBorder.y * target.transform.localScale.y;
                    var heroX = hero.colliderBorder.x * transform.localScale.x;
                    var heroY = hero.colliderBorder.y * transform.localScale.y;
                    // Reach adds the weapon range to both scaled collider borders. For example,
                    // RangeX 1 with borders 0.5 and 0.5 reaches 2.
                    float maxOffset = weaponData.RangeX + targetX + heroX;
                    float yOffset = weaponData.RangeY + targetY + heroY;
                    if(offset.x < 0) {
                        continue;
                    }
                    if(offset.x <= maxOffset && Mathf.Abs(offset.y) <= yOffset) {
                        AudioManager.PlaySound(weaponData.HitSoundPath,1.0f);
                        // The key is forward distance plus a tiny y term, so the SortedList yields
                        // the nearest targets first. For example, x 2 and y 3 gives 2.003. A
                        // target with an equal key is skipped with a warning.
                        if(!list.ContainsKey(offset.x + offset.y * 0.001f)) {
                            list.Add(offset.x + offset.y * 0.001f, target);
                        } else {
                            Debug.LogWarning("target:" + target.name + " already exists in the same position!");
                        }
                    }
                }
                // Only a Hero updates the fire and hit counters.
                if(hero is Hero) {
                    BattleScene.Instance._fireCounter++;
                    if(list.Count > 0) {
                        //命中碰撞层
                        BattleScene.Instance._hitCounter++;
                    }
                }
                
                if(weaponData.AnimType == (int) AnimType.EnergyWeapons) {
                    
                    var start = firePos.position;
                    foreach(var target in list) {
                        if(!string.IsNullOrEmpty(weaponData.BulletLinePrefab)) {
                            var item = PoolManager.Instance.BorrowResource(weaponData.BulletLinePrefab);
                            item.GetComponent<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[weaponData.BulletLinePrefab];
                            item.transform.parent = BattleScene.Instance.enemiesRoot;
                            item.transform.position = Vector3.zero;
                            var distance = (Vector2) (target.Value.transform.position - start);
                            var angle = Mathf.Atan2(distance.y, distance.x) * 180 / 3.1415926535898f;
                            item.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                            item.transform.localScale = new Vector3(distance.magnitude / 4.3f, 1, 1);
                            item.transform.position = start;
                            start = target.Value.transform.position;
                        }
                    }
                }
                var totalDamage = 0f;
                // Stays RangeX when nothing is hit; otherwise it ends as the last hit target's
                // distance and sets the line effect's length.
                var totalOffset = weaponData.RangeX;
                foreach(var target in list) {
                    // BearheadGirl's skill: with probability SkillParameter, a non-armored zombie
                    // is head-boomed before it takes damage.
                    if(Util.GetOriginalID(hero.id) == (int) DataConfig.DataManager.HeroName.BearheadGirl && Random.value < DataConfig.DataManager.Heroes.GetObject(hero.id).SkillParameter && target.Value is Zombie && target.Value.defenceType != (int)CharacterDefenceType.Armor) {
                        ((Zombie) target.Value).HeadBoom();
                    }
                    
                    // Falloff: the damage left after earlier targets is cut in proportion to
                    // distance. For example, with Damage 100, Attenuation 0.5 and RangeX 2, a
                    // target at 1 takes 75, and with Piercing 0.2 that absorbs 60. The next target
                    // at 2 then gets 40 - 20 = 20. The loop stops once damage drops below 1.
                    var luck_damage = DamageCorrection() - totalDamage;
                    luck_damage -= luck_damage * weaponData.Attenuation * target.Key / weaponData.RangeX;
                    if(luck_damage < 1f) {
                        break;
                    }
                    if(hero is Hero || hero is Mech) {
                        target.Value.TakeDamage(luck_damage * BattleScene.Instance.comboDamageScale, weaponData.AttackType, false);
                        BattleUIController.Instance.combo.AddCombo();
                    } else {
                        target.Value.TakeDamage(luck_damage, weaponData.AttackType, false);
                    }
                    
                    if(!string.IsNullOrEmpty(weaponData.HitEffectPrefab) && target.Value.hitEffectPos != null) {
                        // Reuses a hit effect child found by name and borrows one from the pool
                        // only the first time.
                        var hitEffect = target.Value.hitEffectPos.FindChild(weaponData.HitEffectPrefab);
                        if(hitEffect == null) {
                            hitEffect = PoolManager.Instance.BorrowResource("Prefab/Weapons/HitEffect/" + weaponData.HitEffectPrefab).transform;
                            hitEffect.name = weaponData.HitEffectPrefab;
                            TransformExtension.AttachChild(target.Value.hitEffectPos, hitEffect, false);
                            hitEffect.localPosition = Vector3.zero;
                            hitEffect.localRotation = Quaternion.identity;
                        }
                        var offset = target.Value.transform.position - hero.transform.position;
                        // Mirrors the effect when the side the target lies on matches its Flipped
                        // flag.
                        if((offset.x > 0).Equals(target.Value.Flipped)) {
                            hitEffect.localScale = new Vector3(-1, 1, 1);
                        } else {
                            hitEffect.localScale = Vector3.one;
                        }
                        hitEffect.gameObject.SetActive(false);
                        hitEffect.gameObject.SetActive(true);
                    }

                    target.Value.Freeze(weaponData.FreezingTime);
                    target.Value.Knockback(float.Parse(weaponData.Knockback, System.Globalization.CultureInfo.InvariantCulture));

                    //便于计算特效长度
                    totalOffset = target.Key;
                    totalDamage += luck_damage * (1 - weaponData.Piercing);
                }
                // An energy weapon that hit something has already drawn its chain, so the straight
                // line below is skipped.
                if(weaponData.AnimType == (int) AnimType.EnergyWeapons && list.Count > 0) {
                    return;
                }
                if(!string.IsNullOrEmpty(weaponData.BulletLinePrefab)) {
                    var item = PoolManager.Instance.BorrowResource(weaponData.BulletLinePrefab);
                    item.GetComponent<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[weaponData.BulletLinePrefab];
                    item.transform.parent = BattleScene.Instance.enemiesRoot;
                    item.transform.position = Vector3.zero;
                    item.transform.rotation = Quaternion.identity;
                    if(hero.Flipped) {
                        item.transform.Rotate(0, 180, 0);
                    }
                    item.transform.position = firePos.position;
                    // The line stretches with the reach: a totalOffset of 5 gives x scale 1.
                    item.transform.localScale = new Vector3(totalOffset * 0.2f, item.transform.localScale.y);
                }
            }
        }
    }

    /// <summary>
    /// PurifiedGirl's skill checks the scene's hero, not this weapon's owner. The threshold is 0.2
    /// plus level/200, so level 20 gives 0.3. Below that life fraction, damage is multiplied by 1 +
    /// SkillParameter.
    /// </summary>
    public virtual float DamageCorrection() {
        if(Util.GetOriginalID(BattleScene.Instance.hero.id) == (int) DataConfig.DataManager.HeroName.PurifiedGirl) {
            var character = BattleScene.Instance.hero;
            var triggerHp = 0.2f + Util.GetLevel(character.id) / 200f;
            if((character.life / character.lifeMax) < triggerHp) {
                return weaponData.Damage * (1 + DataConfig.DataManager.Heroes.GetObject(character.id).SkillParameter);
            }
        }
        return weaponData.Damage;
    }
}
