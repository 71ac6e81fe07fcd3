// The hospital of the "Game" scene, "Hospital", as its scene file would hold it: the nurse, the rescue bag, the
// care units' spawn points, the ambience, the map button and the HUD; and its prefabs: the animal's care unit
// (with its donation button), the empty unit and the nurse's greeting. HospitalManager's fields point at these.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using TMPro;
using static Host.Builder;

namespace Host
{
    public class GameHospital
    {
        public GameObject Root;
        public GameObject DisplayLastTutorialButton;

        public static GameHospital Build(Transform canvas, Transform audio)
        {
            foreach (CareUnitAnimal animal in Assets.Table<CareUnitAnimalList>().careUnitAnimals)
                if (animal.Image == null) animal.Image = Assets.Sprite(animal.Name, 160, 160);

            GameHospital result = new GameHospital();
            GameObject root = UI("Hospital", canvas, 0, 0, 1920, 1080).Inactive();
            result.Root = root;
            root.Image("Hospital");
            HospitalManager hospital = root.Add<HospitalManager>();

            UI("Nurse", root.transform, -700, -150, 300, 500).Image("Nurse").raycastTarget = false;
            for (int i = 0; i < 4; i++)
                hospital.spawnPoints.Add(UI("CareUnitSpawnPoint" + (i + 1), root.transform, -320 + 300 * i, -80, 10, 10).transform);
            GameObject bag = UI("RescueBag", root.transform, -350, -420, 160, 160);
            bag.Image("RescueBag");
            bag.Add<LanleLor.TooltipDemo.ReactToPointer>();
            hospital.ticketSpawnPoint = UI("TicketSpawnPoint", root.transform, 0, 200, 10, 10).transform;

            hospital.hospitalAmbLoop = MainMenuScene.Sound("HospitalAmbLoop", audio, 30f);
            hospital.hospitalAmbLoop.loop = true;
            hospital.HospitalMusic = Assets.Clip("hospital", 120f);
            hospital.bag = bag;
            GameMap.MapButton(root.transform);
            result.DisplayLastTutorialButton = hospital.displayLastTutorialButton = LastTutorialButton(root.transform);
            GameMap.Hud(root.transform);

            hospital.animalCareUnitPrefab = CareUnit();
            hospital.emptyAnimalCareUnitPrefab = Prefab(() =>
            {
                GameObject empty = UI("EmptyAnimalCareUnit", null, 0, 0, 260, 380);
                empty.Image("EmptyAnimalCareUnit");
                return empty;
            });
            hospital.nurseGreetingInfoPrefab = Prefab(() =>
            {
                GameObject go = TimedBox("NurseGreetingMessage", 0, 330, out TextMeshProUGUI text, out Image timer);
                NurseGreetingInfo greeting = go.Add<NurseGreetingInfo>();
                greeting.nurseLineText = text;
                greeting.timerImage = timer;
                go.Add<Button>().onClick.AddPersistentListener(greeting, "FadeAndDestroyObject");
                return go;
            });
            return result;
        }

        /// <summary>An animal's care unit: its picture, its Spine animal, and the donation button with the price.
        /// `animal` is the empty row Unity leaves in a serialized field until Start looks the animal up.</summary>
        static GameObject CareUnit()
        {
            List<SkeletonDataAsset> skeletons = new List<SkeletonDataAsset>();
            foreach (CareUnitAnimal animal in Assets.Table<CareUnitAnimalList>().careUnitAnimals)
                skeletons.Add(SkeletonDataAsset.Create(animal.Name + "SkeletonData").AddAnimation("idle", 1f));
            return Prefab(() =>
            {
                GameObject go = UI("AnimalCareUnit", null, 0, 0, 260, 380);
                go.Image("AnimalCareUnit");
                go.Add<LanleLor.TooltipDemo.ReactToPointer>();
                AnimalCareUnitInfo info = go.Add<AnimalCareUnitInfo>();
                info.unitImage = UI("UnitImage", go.transform, 0, 40, 160, 160).Image();
                info.unitImage.raycastTarget = false;
                GamePrefabs.SkeletonChild("SkeletonGraphic (HospitalAnimal)", go.transform, null, "idle", 160, 160);
                Button donate = Button("DonationButton", go.transform, info, "Donate", 0, -140, 180, 60);
                info.donationText = Label("DonationText", donate.transform, "", 0, 0, 160, 50);
                info.animal = new CareUnitAnimal();
                info.animalSkeletons = skeletons;
                return go;
            });
        }
    }
}
