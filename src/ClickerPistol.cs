/*
 * Turns the mouse into a gun: each frame it aims a pivot at the cursor, collects gold and time
 * cubes under it, and fires on a left click or, during automatic fire, on a timer. Shoot rolls one
 * critical flag and damage, SpawnBullet casts a ray per bullet and ProcessHit damages live enemies
 * or triggers the rainbow ball, with a tracer drawn to each end point.
 */
using UnityEngine;
using UnityEngine.Events;

public class ClickerPistol : MonoBehaviour {
    public class ClickerPistolEvent : UnityEvent {}
    /// <summary>
    /// Recreated in Awake, so listeners must subscribe after this object's Awake has run.
    /// </summary>
    public static ClickerPistolEvent onCriticalHit = null;

    public Tracer tracerPrafab;
    public Transform firespot;
    public RectTransform validShootArea;
    public Transform gunPivot;
    public TweenColor pistolCriticalTween;
    public Animator pistolAnimator;

    float nextFireTime;
    private float maxDist = 100f;
    /// <summary>
    /// Seconds between automatic shots: 0.1 gives at most ten per second, and never more than one
    /// per frame.
    /// </summary>
    private float nextFireDelay = 0.1f;

    public Stats stats;
    Stats.Stat totalClicks;
    Stats.Stat totalCriticalStrikes;

    AudioSource audioSource;

    private void Awake() {
        onCriticalHit = new ClickerPistolEvent();

        totalClicks = stats.GetStat("Total Clicks");
        totalCriticalStrikes = stats.GetStat("Total Critical Strikes");

        audioSource = GetComponent<AudioSource>();
    }

    private void Update() {

        // Aiming, click firing and pickup happen only while the cursor is inside the shoot area
        // rectangle.
        if (RectTransformUtility.RectangleContainsScreenPoint(validShootArea, Input.mousePosition, Camera.main)) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            gunPivot.LookAt(ray.origin + ray.direction * 100);

            // Click firing is skipped during automatic fire, so a click does not add shots to the
            // timed stream.
            if (!ActiveAbilities.IsAbilityActive(ActiveAbilities.AbilityType.AutomaticFire)) {
                if (Input.GetMouseButtonDown(0)) {
                    Shoot();
                }
            }

            CollectGold(ray);
        }

        // Automatic fire runs even with the cursor outside the shoot area, still aiming rays
        // through the cursor.
        if (ActiveAbilities.IsAbilityActive(ActiveAbilities.AbilityType.AutomaticFire)) {
            if (nextFireTime <= Time.time) {
                nextFireTime = Time.time + nextFireDelay;
                Shoot();
            }
        }

    }

    void CollectGold(Ray ray) {
        // Every hit along the ray counts, so stacked pickups are all collected at once.
        RaycastHit[] allHits = Physics.RaycastAll(ray, maxDist);
        foreach(RaycastHit hit in allHits) {
            if (hit.collider.tag == "Gold") {
                Gold gold = hit.collider.gameObject.GetComponent<Gold>();
                gold.Collect(true);
            } else if (hit.collider.tag == "TimeCube") {
                TimeCube tc = hit.collider.gameObject.GetComponent<TimeCube>();
                tc.Collect(true);
            }
        }
    }

    void Shoot() {

        audioSource.Play();

        // One critical roll and damage value are shared by every bullet of this shot, spread shots
        // included.
        bool isCritical = Skills.GetIsCritical();
        double damage = Skills.GetClickDamage(isCritical);

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        SpawnBullet(ray, isCritical, damage);

        // Spread shots
        if (ActiveAbilities.IsAbilityActive(ActiveAbilities.AbilityType.SpreadShots)) {
            // Side bullets go through points 30 pixels left and right of the cursor.
            ray = Camera.main.ScreenPointToRay(Input.mousePosition + new Vector3(-30, 0, 0));
            SpawnBullet(ray, isCritical, damage);
            ray = Camera.main.ScreenPointToRay(Input.mousePosition + new Vector3(30, 0, 0));
            SpawnBullet(ray, isCritical, damage);
        }

        if (isCritical) {
            onCriticalHit.Invoke();

            pistolCriticalTween.Play();
            totalCriticalStrikes.value += 1;
        }
        pistolAnimator.SetTrigger("Shoot");
        totalClicks.value += 1;
    }

    void SpawnBullet(Ray ray, bool isCritical, double damage) {
        Tracer tracer = (Tracer) Instantiate(tracerPrafab);

        Vector3 hitPoint = Vector3.zero; // Same as Vector3(0, 0, 0);
        if (ActiveAbilities.IsAbilityActive(ActiveAbilities.AbilityType.PunchThrough)) {
            RaycastHit[] allHits = Physics.RaycastAll(ray, maxDist);
            foreach(RaycastHit hit in allHits) {
                // Each hit along the ray is processed; the tracer ends at the last hit in the
                // returned array, whose order RaycastAll does not guarantee.
                hitPoint = ProcessHit(hit, isCritical, damage, tracer);
            }
            if (allHits.Length == 0) {
                hitPoint = ray.origin + ray.direction * maxDist;
            }
        } else {
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, maxDist)) {
                hitPoint = ProcessHit(hit, isCritical, damage, tracer);
            } else {
                hitPoint = ray.origin + ray.direction * maxDist;
            }
        }
        tracer.Shoot(firespot.position, hitPoint);
    }

    Vector3 ProcessHit(RaycastHit hit, bool isCritical, double damage, Tracer tracer) {
        BoxEnemy enemy = hit.collider.GetComponent<BoxEnemy>();
        if (enemy != null && enemy.IsAlive()) {
            VirtualPS.Sparks(hit.point);
            enemy.ApplyDamage(damage);
            if (isCritical) {
                tracer.SetCriticalTracer();
            }
        } else if (hit.collider.gameObject.name == "RainbowBall") {
            hit.collider.transform.parent.GetComponent<RainbowBall>().OnRainbowBallClicked();
        }
        return hit.point;
    }
}
